/*
 * One tile in the weapon list. setData keeps the weapon and callback and requests the image; when
 * it loads, the sprite is drawn at picture_size and made a button; touchMe hands the stored weapon
 * to the callback.
 */
using UnityEngine;

// 所持武器コンテナ
public class InventoryWeaponContainer : MonoBehaviour {
	public LHSimpleSprite		sprite;							// 武器スプライト
	/// <summary>
	/// InventoryWeaponList reads this from the prefab to size list cells, so tile and cell stay the
	/// same size.
	/// </summary>
	public Vector2				picture_size = new Vector2(56, 82);

	private NwDataWeaponData	_data;							// 武器情報
	private InventoryWeaponDelegate _touch_delegate;			// 武器をタッチした時のコールバック

	// 武器情報のセット
	public void setData(NwDataWeaponData data, InventoryWeaponDelegate touchDelegate)
	{
		_data = data;
		_touch_delegate = touchDelegate;

		AssetBundleManager.instance.loadTexture(AssetType.WEAPON, data.weapon_id, data.image_version, this.gameObject, this.setTexture);
	}

	private void setTexture(Texture2D tex)
	{
		// サイズは取得できないため、サイズ指定をする
		sprite.SetTexture(tex, picture_size.x, picture_size.y);
		sprite.setButton();
	}

	// 情報の表示
	public void touchMe()
	{
		_touch_delegate(_data);
	}
}
