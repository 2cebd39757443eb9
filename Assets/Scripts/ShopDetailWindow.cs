/*
 * Purchase popup with two modes. setData shows the item, the count, the total price and the coins
 * owned, with buy and cancel visible. touchBuy reports true but leaves the window open. The owner
 * then calls setResultMode with the new balance, which swaps in the OK button and the result text.
 * touchCancel reports false and then plays the close animation.
 */
using UnityEngine;

public class ShopDetailWindow : LocalPopupWindowBase
{
	public			LHSimpleSprite		sprite;
	public			SpriteText			txt_name;
	public			SpriteText			txt_count_and_jc;
	public			SpriteText			txt_have_value;

	private			ShopDetailWindowDelegate			_delegate;

	public			GameObject		btn_buy;
	public			GameObject		btn_cancel;
	public			GameObject		btn_ok;

	private int							_count;

	public delegate void ShopDetailWindowDelegate( bool isBuy );

	public void setData( NwSDataShopItem data, int count, int ownJc, AssetType type, ShopDetailWindowDelegate del )
	{
		_delegate = del;
		_count = count;
		txt_name.Text = data.name;
		// The total is the unit price times the count. For example, a price of 30 coins at count 3
		// shows 90.
		txt_count_and_jc.Text = string.Format( TextManager.getText("shop_detail"), count, data.coin * count );
		txt_have_value.Text = ownJc.ToString();
		long itemId = data.item_id;
		// Same rule as the shop rows: item_id is used only for ITEM_IMAGE, otherwise id.
		if( type != AssetType.ITEM_IMAGE ){ itemId = data.id; }
		AssetBundleManager.instance.loadTexture( type, itemId, data.image_version, gameObject, setTexture );

		btn_buy.SetActive( true );
		btn_cancel.SetActive( true );
		btn_ok.SetActive( false );
	}

	public void setTexture( Texture2D tex )
	{
		sprite.SetTexture( tex, 0f, 0f );
	}

	public void touchBuy()
	{
		_delegate( true );
	}

	public void touchCancel()
	{
		_delegate( false );
		closeAnim();
	}

	/// <summary>
	/// Expects setData to have run first, because it reuses the stored _count.
	/// </summary>
	public void setResultMode( int jc )
	{
		btn_buy.SetActive( false );
		btn_cancel.SetActive( false );
		btn_ok.SetActive( true );
		txt_count_and_jc.Text = string.Format( TextManager.getText("shop_buy_item_result"), _count );
		txt_have_value.Text = jc.ToString();
	}
}
