/*
 * Popup that announces an obtained item. Both setData overloads keep the close callback and pass
 * the kind, id, image version and name to _setData. _setData loads an icon only for gift and
 * treasure kinds, sets the name and plays the open animation. The icon arrives through an
 * asset-bundle callback, so it may appear after the window has opened.
 */
using UnityEngine;

public class GetItemWindow : MonoBehaviour
{
	public delegate void GetItemDelegate();
	
	private GetItemDelegate _delegate;
	
	public Animation window_anim;
	public LHSimpleSprite item_sprite;
	public LHText item_name;

	public void setData(NwSDataTreasureItem data, GetItemDelegate del)
	{
		_delegate = del;
		
		this._setData(data.kind, data.id, data.image_version, data.name);
	}

	public void setData(NwSDataRaidActionTreasure data, GetItemDelegate del)
	{
		_delegate = del;
		
		this._setData(data.kind, data.id, data.image_version, data.name);
	}
	
	private void _setData(NwItemConfig.ItemKind kind, long itemId, int imageVersion, string itemName)
	{
		//画像ロード
		AssetBundleManager.AssetType assetType = AssetBundleManager.AssetType.NONE;
		
		switch (kind)
		{
		case NwItemConfig.ItemKind.GIFT:
			//プレゼントアイテム
			assetType = AssetBundleManager.AssetType.ICON_ITEM_GIFT;
			break;
		case NwItemConfig.ItemKind.TREASURE:
			//宝箱アイテム
			assetType = AssetBundleManager.AssetType.ICON_ITEM_TREASURE;
			break;
		default:
			break;
		}
		
		// Any other kind leaves assetType at NONE, so no icon is requested and the sprite keeps
		// its current texture.
		if (assetType != AssetBundleManager.AssetType.NONE)
		{
			AssetBundleManager.instance.loadTexture(assetType, itemId, imageVersion, this.gameObject, delegate(Texture2D tex) {
				// The texture is fitted to the sprite's current width and height, not to the
				// texture's own size.
				this.item_sprite.SetTexture(tex, this.item_sprite.width, this.item_sprite.height);
			});
		}
		
		//名前
		this.item_name.setTextValue(itemName);
		
		this.window_anim.Play("OpenWindow"); //ウインドウ表示
	}
	
	protected void cb_pushClose()
	{
		// A null callback is allowed; pushing close then does nothing.
		if (_delegate != null)
		{
			_delegate();
		}
	}
}
