/*
 * Shows a series of job results one at a time in an animated window, then hands control back
 * through a close callback. setData keeps the array and shows its first entry. pushClose moves to
 * the next entry and, after the last one, calls the delegate. windowClose plays the close
 * animation and destroys the object once it stops. Call setDelegate before setData, because an
 * empty array fires the delegate at once.
 */
using UnityEngine;
using System.Collections;

public class CompositionAvaterResultWindow : MonoBehaviour {

	public LHSimpleSprite sprite;
	public float avatar_scale;

	public SpriteText name_txt;
	public SpriteText job_example;
	public SpriteText job_skill_name;
	public SpriteText job_skill_example;
	public Animation anim;

	private NwSDataJobInfo[] _data;
	private int _arr_count;
	private int _max_count;
	
	private PushCloseDelegate _del;
	public delegate void PushCloseDelegate ();

	public void setData(NwSDataJobInfo[] data) {
		if (data == null || data.Length <= 0) {
			if (_del != null) _del();
			return;
		}

		_data = data;
		_arr_count = 0;
		_max_count = data.Length;
		_setParam(data[_arr_count]);
	}

	private void _setParam(NwSDataJobInfo data) {
		AssetBundleManager.instance.loadTexture (AssetType.JOB_AVATAR, data.avatar.id, data.avatar.job_avatar_image_version, this.gameObject, delegate(Texture2D tex) {
			// Places the texture's center point (center_x from the left, center_y from the top) on
			// the local origin, then scales. Example: a 200x100 texture with center (80,30) at
			// scale 1 gives (100-80, 30-50) = (20,-20).
			sprite.transform.localPosition = new Vector3(tex.width * 0.5f - data.avatar.animation.center_x, data.avatar.animation.center_y - tex.height * 0.5f) * avatar_scale;
			sprite.SetTexture (tex, tex.width * avatar_scale, tex.height * avatar_scale);
			sprite.SetMulColor(Color.white, true);
		});
		
		name_txt.Text = data.name;	// 名前
		job_example.Text = data.description;	// 説明
		job_skill_name.Text = TextManager.getText("job_get_skill_name") + data.skill.name;	// 特技
		job_skill_example.Text = data.skill.description;	// 説明
		anim.Play("OpenWindow");
		SoundManager.instance.playSe(SoundManager.SeType.SE_COMPOSITION_DECIDED_AVATAR);
	}

	public void setDelegate(PushCloseDelegate del) {
		_del = del;
	}

	private void pushClose() {
		_arr_count++;
		if (_arr_count < _max_count) {
			_setParam (_data[_arr_count]);
		} else {
			_del ();
		}
	}
	
	public void windowClose(){
		StartCoroutine(_destroy());
	}
	
	private IEnumerator _destroy(){
		anim.Play("CloseWindow");
		while(anim.isPlaying){
			yield return 0;
		}
		Destroy (this.gameObject);
	}
}
