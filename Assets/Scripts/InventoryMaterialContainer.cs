using UnityEngine;

public class InventoryMaterialContainer : MonoBehaviour {
	/// <summary>
	/// マテリアルアイテム
	/// </summary>
	public LHSimpleSprite sprite;
	
	/// <summary>
	/// 持ってる枚数
	/// </summary>
	public SpriteText txt_num;

	/// <summary>
	/// イベント呼び出し先
	/// </summary>
	private InventoryMaterialDelegate _touch_delegate;
	
	/// <summary>
	/// マテリアル情報
	/// </summary>
	public Vector2 picture_size = new Vector2(64, 64);
	private NwSDataMaterial _data;

	public LHSpriteManager badge;
	
	/// <summary>
	/// データをセットする.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="touchDelegate">Touch delegate.</param>
	public void setData(NwSDataMaterial data, InventoryMaterialDelegate touchDelegate)
	{
		_data = data;
		_touch_delegate = touchDelegate;

		// 参照情報からビューに表示情報セット
		txt_num.Text = (_data.own_count <= 9999) ? _data.own_count.ToString() : "9999";

		// スプライト小バッジセット
		var s = GlobalHelper.getBadgeSize(_data.own_count);
		badge.SetSlicedSize(s.x, s.y);
		
		// テクスチャセット
		AssetBundleManager.instance.loadTexture(AssetType.MATERIAL, data.material_id, data.image_version, this.gameObject, setTexture);
	}

	/// <summary>
	/// テクスチャをセットする.
	/// </summary>
	/// <param name="tex">Tex.</param>
	void setTexture(Texture2D tex)
	{
		sprite.SetTexture(tex, picture_size.x, picture_size.y);
		sprite.setButton();
	}

	/// <summary>
	/// 押下処理
	/// </summary>
	public void touchMe()
	{
		// Throws if setData has not run first or if a null delegate was passed.
		_touch_delegate(_data);
	}
}
