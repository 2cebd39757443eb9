/*
 * Shows one item's image on all of its sprites: setData reads id, imageVersion and type from a
 * hashtable and asks AssetBundleManager to load the texture, which arrives later through
 * setTexture.
 */
using UnityEngine;
using System.Collections;
/**
 * 合成アニメで使用されるアイテムモデル画像の表示制御クラス
 */
public class CompositionAnimItem : MonoBehaviour{
	public Vector2 material_size = new Vector2(64f, 64f);
	
	public LHSimpleSprite[] sprites; 
	private AssetType _tex_type;

	public void setData(Hashtable picData)
	{
		int id = int.Parse(picData["id"].ToString());
		int image_version = int.Parse(picData["imageVersion"].ToString());
		// "type" is unboxed directly, so it must hold a boxed int, while id and imageVersion are
		// parsed from their string form.
		_tex_type = (AssetType)((int)picData["type"]);
		AssetBundleManager.instance.loadTexture(_tex_type, id, image_version, gameObject, setTexture);
	}
	
	public void setTexture(Texture2D tex)
	{
		foreach(LHSimpleSprite sprite in sprites){
			// Material textures use the fixed material_size, 64x64 by default; other types keep
			// each sprite's default size.
			Vector2 size = (_tex_type == AssetType.MATERIAL) ? material_size : sprite.sprite_default_size;
			sprite.SetTexture(tex, size.x, size.y);
		}
	}
}
