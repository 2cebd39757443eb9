/*
 * Holds one avatar card on the rotating list. setCard stores the avatar data, ring angle and
 * camera and requests the image; _setAvatar positions, sizes and tints the sprite once the texture
 * arrives; Update turns the card toward the camera and fades it by depth. Update does nothing
 * until setCard has supplied a camera.
 */
using UnityEngine;

public class AvatarContainer : MonoBehaviour
{
	public LHSimpleSprite	avatar_sprite;
	public float			avatar_scale;
	public float			local_angle;
	private Camera			render_camera;
	public Color			obtained_color;
	public Color			disabled_color;
	
	private NwSDataAvatar	_avatar;
	
	void Update()
	{
		if(render_camera == null)
			return;
		
		// face the camera
		Vector3 dir = render_camera.transform.position - transform.position;
		// With x and z zeroed, dir keeps only the height difference, so the LookAt target is the
		// camera's x and z at the card's own height and the card turns only around the vertical
		// axis.
		dir.x = dir.z = 0;
		transform.LookAt(render_camera.transform.position - dir);
		
		// alpha the card
		const float targetDistance = 100.0f;
		// Examples: local z of -150 gives -50, below zero, so alpha is 1; z of 0 gives 1 - 100 *
		// 0.0015 = 0.85; z of 300 gives 1 - 400 * 0.0015 = 0.4.
		float alpha = transform.localPosition.z+targetDistance < 0 ? 1 : 1.0f - (transform.localPosition.z+targetDistance) * 0.0015f;
		avatar_sprite.SetAlpha(alpha);
	}
	
	public void setCard(NwSDataAvatar avatar, float localAngle, Camera renderCamera)
	{
		_avatar = avatar;
		local_angle = localAngle;
		render_camera = renderCamera;
		AssetBundleManager.instance.loadTexture(AssetType.AVATAR_IMAGE, avatar.id, avatar.job_avatar_image_version, gameObject, _setAvatar);
	}
	
	private void _setAvatar(Texture2D tex)
	{
		avatar_sprite.transform.localPosition = new Vector3(-tex.width * 0.5f + _avatar.animation.center_x, _avatar.animation.center_y - tex.height * 0.5f) * avatar_scale;
		avatar_sprite.SetTexture(tex, -tex.width*avatar_scale, tex.height*avatar_scale);
		
		// Avatars not yet obtained are tinted with obtained_color, obtained ones whose
		// job_change_flag is false get disabled_color, and the rest keep the sprite's color.
		if(! _avatar.already_obtained_flag)
			avatar_sprite.SetMulColor(obtained_color, true);
		else if(! _avatar.job_change_flag)
			avatar_sprite.SetMulColor(disabled_color, true);
	}
}
