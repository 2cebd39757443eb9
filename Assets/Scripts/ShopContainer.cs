/*
 * One shop row plus its quantity picker. setData shows the item's fields, loads its image, enables
 * the buy button when purchasable_quantity is above zero, and resets the chosen count to 1.
 * touchSelectNum gives the owner's picker the current count, the maximum and setBuyNum as a
 * callback. The picked number comes back through setBuyNum into _buy_count and the label. touchMe
 * then sends the item and _buy_count to the purchase delegate.
 */
using UnityEngine;

public class ShopContainer : MonoBehaviour
{
	public			SpriteText		txt_close_time;
	public			SpriteText		txt_count;	//数量
	public			SpriteText		txt_name;
	public			SpriteText		txt_description;
	public			SpriteText		txt_have_count;
	public			SpriteText		txt_unit_jc;
	public			SpriteText		txt_buy_count;
	public			LHSimpleSprite	sprite;

	private			NwSDataShopItem				_data;
	private			ShopContainerBtnDelegate	_delegate;

	private			ShopSelectNumBtnDelegate	_select_delegate;

	private			int							_buy_count		= 1;

	public delegate void ShopContainerBtnDelegate( NwSDataShopItem data, int count );

	public delegate void ShopSelectNumBtnDelegate( int curCount, int maxCount, ShopSelectNumResultDelegate del);

	public delegate void ShopSelectNumResultDelegate(int num);

	public			LHCommonButton	btn_buy         = null;

	public void setData( NwSDataShopItem data, AssetType type, ShopContainerBtnDelegate del, ShopSelectNumBtnDelegate selectDel )
	{
		_data = data;
		_delegate = del;
		_select_delegate = selectDel;

		// txt_close_time and txt_count may be left unassigned. Substring(5, 11) skips five
		// characters and keeps the next eleven, so close_time needs at least 16 characters.
		if (txt_close_time != null)		txt_close_time.Text = string.IsNullOrEmpty( data.close_time ) ? string.Empty : string.Format( TextManager.getText("shop_close_time"), data.close_time.Substring( 5, 11 ) );
		if (txt_count != null)			txt_count.Text = data.rest_purchasable_quantity.ToString();
		txt_name.Text = data.name;
		txt_description.Text = data.description;
		// The sentinel NwConfig.PARAM_NONE_INT shows as a blank owned count.
		txt_have_count.Text = data.own_count == NwConfig.PARAM_NONE_INT ? string.Empty : data.own_count.ToString();
		txt_unit_jc.Text = data.coin.ToString() + "JC";
		// Item images are looked up by item_id; special and material images are looked up by the
		// row's own id.
		long itemId = type == AssetType.ITEM_IMAGE ? data.item_id : data.id;
		AssetBundleManager.instance.loadTexture( type, itemId, data.image_version, gameObject, setTexture );

		if (data.purchasable_quantity > 0)
		{
			btn_buy.setActive(true);
		}
		else
		{
			btn_buy.setActive(false);
		}

		_buy_count = 1;
	}

	public void setTexture( Texture2D tex )
	{
		sprite.SetTexture( tex, sprite.sprite_default_size.x, sprite.sprite_default_size.y );
	}

	public void touchMe()
	{
		_delegate( _data, _buy_count );
	}

	public void touchSelectNum()
	{

		// The maximum offered is the total purchasable_quantity, not the remaining quantity.
		_select_delegate(_buy_count, _data.purchasable_quantity , setBuyNum);

	}

	public void setBuyNum( int num )
	{
		_buy_count = num;
		txt_buy_count.Text = num.ToString();
	}
}
