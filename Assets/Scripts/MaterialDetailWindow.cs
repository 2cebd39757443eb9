/*
 * Base popup for material details. setData records the id, requests the image and fills the count,
 * name, description and rarity label; setTexture, the image callback, draws the texture at a fixed
 * 90 by 90.
 */
using UnityEngine;

// 素材詳細ウィンドウ
public class MaterialDetailWindow : LocalPopupWindowBase
{
	// Editor

	public LHSimpleSprite sprite;
	public SpriteText txt_have_value;
	public SpriteText txt_name;
	public SpriteText txt_description;
	public SpriteText txt_rarity;

	// Member

	protected long _material_id;

	public void setData(long materialId, int imageVersion, int haveNum, string name, string description, int rarity, NwMaterialConfig.CategoryKind category, NwWeaponConfig.ElementKind element)
	{
		_material_id = materialId;

		AssetBundleManager.instance.loadTexture(AssetType.MATERIAL, _material_id, imageVersion, this.gameObject, this.setTexture);

		this.txt_have_value.Text = haveNum.ToString();
		this.txt_name.Text = name;
		this.txt_description.Text = description;
		this.txt_rarity.Text = GlobalHelper.getRarityLabel(rarity);
	}

	public void setTexture(Texture2D tex)
	{
		sprite.SetTexture(tex, 0, 0);
		// The texture is set with zero size, then resized, so every material image shows at 90 by
		// 90 whatever its own dimensions.
		sprite.SetSize(90, 90);
	}
}
