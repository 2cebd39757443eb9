/*
 * A popup for a learned skill. It shows the skill's name and description, plays OpenWindow and
 * loads the player's avatar asynchronously. Closing plays CloseWindow, waits until the animation
 * stops, runs the stored callback and then destroys itself.
 */
using System.Collections;
using UnityEngine;

public class RaidResultSkillupWindow : MonoBehaviour
{
	public delegate void SkillupWindowDelegate ();
	private SkillupWindowDelegate _delegate;
	
	public Animation window_anim;

	public LHSimpleSprite chara_sprite;
	
	public float avatar_scale;
	
	public SpriteText name_text;
	
	public SpriteText description_text;
	
	public void setData (NwSDataRaidEventLevelupSkill skillData, NwSDataRaidActionUser player, SkillupWindowDelegate del)
	{
		// 画像のセット
		AssetBundleManager.instance.loadTexture (AssetType.JOB_AVATAR, player.job_avatar_id, player.job_avatar_image_version, gameObject, delegate(Texture2D tex) {
			
			// Offsets the sprite by the animation center relative to the texture middle; e.g. a
			// 200x300 texture with center (80, 120) gives (100 - 80, 120 - 150) = (20, -30), times
			// avatar_scale.
			chara_sprite.transform.localPosition = new Vector3 (
				tex.width * 0.5f - player.animation.center_x, 
				player.animation.center_y - tex.height * 0.5f
			) * avatar_scale;
			
			chara_sprite.SetTexture (tex, tex.width * avatar_scale, tex.height * avatar_scale);
			
			chara_sprite.renderer.enabled = true;
		});
		
		// コールバック
		_delegate = del;
		
		name_text.Text = skillData.name;
		
		description_text.Text = skillData.description;
		
		window_anim.Play ("OpenWindow");
	}
	
	protected void cb_pushClose ()
	{
		StartCoroutine (_closeWindow ());
	}
	
	private IEnumerator _closeWindow ()
	{
		window_anim.Play ("CloseWindow");
		
		while (window_anim.isPlaying) {
			yield return 0;
		}
		
		// Without a callback the window just closes and destroys itself.
		if (_delegate != null) {
			_delegate ();
		}
		
		Destroy (gameObject);
	}
}
