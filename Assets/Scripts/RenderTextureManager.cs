/*
 * Captures one frame from a cloned camera into a readable texture, shows it on a cloned
 * full-window sprite, and later fades and scales that sprite away before destroying it.
 * createRenderTexture must run first, since frontFadeAndDestroy quits at once when no sprite
 * exists. The static is_rendered flag is true between the two calls.
 */
using UnityEngine;
using System.Collections;

public class RenderTextureManager : MonoBehaviour {
	
	public LHSpriteManager base_sprite;
	public Camera render_camera;
	public RenderTexture render_texture;
	public Vector3 default_after_scale;

	private Texture2D _created_texture;
	private LHSpriteManager _created_sprite;

	public static bool is_rendered = false;

	private static RenderTextureManager _instance = null;
	public static RenderTextureManager instance {
		get {
			return _instance;
		}
	}

	public void Awake() {
		_instance = this;
	}

	public LHSpriteManager createRenderTexture() {

		_created_texture = null;

		_created_sprite = (LHSpriteManager)Instantiate(base_sprite);

		// The camera and render texture are cloned so the assigned assets stay unchanged; both
		// clones are destroyed once ReadPixels has copied the pixels.
		Camera cloneCamera = (Camera)Instantiate(render_camera);
		RenderTexture cloneTex = (RenderTexture)Instantiate(render_texture);
		cloneCamera.targetTexture = cloneTex;
		cloneCamera.Render();
		RenderTexture.active = cloneTex;
		_created_texture = new Texture2D (cloneTex.width, cloneTex.height, TextureFormat.RGB24, false);
		_created_texture.ReadPixels(new Rect(0f, 0f, cloneTex.width, cloneTex.height), 0, 0);
		_created_texture.Apply();
		RenderTexture.active = null;
		cloneCamera.targetTexture = null;
		Destroy(cloneTex);
		cloneTex = null;
		Destroy(cloneCamera.gameObject);

		float application_aspect = GlobalConfig.WINDOW_SIZE_WIDTH / GlobalConfig.WINDOW_SIZE_HEIGHT;

		_created_sprite.SetTexture(_created_texture);
		// Keeps a centred horizontal slice whose width equals the aspect: an aspect of 0.75 gives
		// x 0.125 and width 0.75.
		_created_sprite.SetUVs(new Rect((1f - application_aspect) * 0.5f, 0f, application_aspect, 1f));
		_created_sprite.SetSize(GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT);

		_created_sprite.transform.parent = this.transform;
		_created_sprite.renderer.enabled = true;

		is_rendered = true;

		return _created_sprite;

	}

	public IEnumerator frontFadeAndDestroy(float time, Vector3 afterScale = new Vector3()) {

		if (_created_sprite == null) {
			yield break;
		}

		// The parameter's default, new Vector3(), is zero, so zero means use default_after_scale.
		if (afterScale == Vector3.zero){
			afterScale = default_after_scale;
		} 

		StartCoroutine(AnimeManager.instance.FadeOut(_created_sprite, time));
		// The fade runs alongside, but only the scale coroutine is awaited before the sprite is
		// destroyed.
		yield return StartCoroutine(AnimeManager.instance.ChangeScale(_created_sprite.transform, time, new Vector3(), afterScale));
		
		_created_texture = null;
		Destroy(_created_sprite.gameObject);

		is_rendered = false;
	}
}
