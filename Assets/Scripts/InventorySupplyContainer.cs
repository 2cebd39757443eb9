using UnityEngine;

/// <summary>
/// One row in the supply list: shows the count, name, description and icon, and a use button for
/// usable supplies.
/// </summary>
public class InventorySupplyContainer : MonoBehaviour {
	
	/// <summary>
	/// 何枚持ってるか
	/// </summary>
	public SpriteText txt_num;
	
	/// <summary>
	/// 見た目
	/// </summary>
	public LHSimpleSprite sprite;

	/// <summary>
	/// 名称
	/// </summary>
	public SpriteText txt_name;
	
	/// <summary>
	/// 説明
	/// </summary>
	public SpriteText txt_description;

	/// <summary>
	/// 使ったりするやつ
	/// </summary>
	public LHCommonButton use_button;
	
	/// <summary>
	/// 描画サイズ.
	/// </summary>
	public Vector2 picture_size = new Vector2(64, 64);
	
	/// <summary>
	/// マテリアル情報を退避
	/// </summary>
	NwDataSupplyList _data;
	
	/// <summary>
	/// タッチ時のデリゲート
	/// </summary>
	InventorySupplyDelegate _touch_delegate;

	 /// <summary>
	 /// データをセットする.
	 /// </summary>
	 /// <param name="data">Data.</param>
	 /// <param name="touchDelegate">Touch delegate.</param>
	 public void setData(NwDataSupplyList data, InventorySupplyDelegate touchDelegate)
	{
		_data = data;
		_touch_delegate = touchDelegate;
		
		// 持ってる枚数の指定
		txt_num.Text = data.own_count.ToString();
		
		// 名称
		txt_name.Text = data.name;
		
		// 説明
		txt_description.Text = data.description;
		
		AssetBundleManager.instance.loadTexture(AssetType.SUPPLY, data.supply_id, data.image_version, this.gameObject,
		                                        delegate(Texture2D tex){
				// Drawn at the sprite's default size, not at picture_size.
				sprite.SetTexture(tex, sprite.sprite_default_size.x, sprite.sprite_default_size.y);
			});

		// The use button is shown only for usable supplies, and it is reset each time setData
		// runs.
		if(_data.usable){
			use_button.setActive(true);
		}else{
			use_button.setActive(false);
		}
	}
	
	
	///-------------------------------------PUSH_METHOD-------------------------------------///
	/// <summary>
	/// マテリアル選択時に実行
	/// </summary>
	public void touchMe()
	{
		// setData must run first, or _touch_delegate is null.
		_touch_delegate(_data);
	}
}
