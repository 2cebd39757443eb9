/*
 * Splits a shop listing response into three item arrays by category, plus the header viewer data.
 * The constructor passes each of the "materials", "supplies" and "specials" lists to setItemData,
 * which allocates the matching field and fills it from the list's tables.
 */
using UnityEngine;
using System.Collections;

// -----------------------
// 商品リスト取得
// -----------------------
public class NwDataShopList
{
	/// <summary>
	/// Selects which array field setItemData writes to.
	/// </summary>
	public enum ShopItemType
	{
		MATERIAL,
		SUPPLY,
		SPECIAL
	};
	
	public NwSDataViewer viewer;			// ヘッダ用情報
	
	public NwSDataShopItem[] materials;	// 商品情報
	public NwSDataShopItem[] supplies;	// 商品情報
	public NwSDataShopItem[] specials;	// 商品情報
	
	public NwDataShopList (Hashtable result)
	{
		// ヘッダ用情報
		viewer = new NwSDataViewer (result ["viewer"] as Hashtable);
		
		// 素材商店リスト
		setItemData (result ["materials"] as ArrayList, ShopItemType.MATERIAL);
		
		// 回復アイテム商店リスト
		setItemData (result ["supplies"] as ArrayList, ShopItemType.SUPPLY);
		
		// そのほか商店リスト
		setItemData (result ["specials"] as ArrayList, ShopItemType.SPECIAL);
	}
	
	// アイテムデータをセットします。
	private void setItemData (ArrayList list, ShopItemType type)
	{
		// datas points at whichever field was just allocated, so filling datas fills that field.
		NwSDataShopItem[] datas = null;
		
		int cnt = list.Count;
		
		// An empty list allocates nothing, so that category's field stays null rather than
		// becoming a zero-length array.
		if (cnt > 0) {
			switch (type) {
			case ShopItemType.MATERIAL:
				datas = this.materials = new NwSDataShopItem[cnt];
				break;
			case ShopItemType.SUPPLY:
				datas = this.supplies = new NwSDataShopItem[cnt];
				break;
			case ShopItemType.SPECIAL:
				datas = this.specials = new NwSDataShopItem[cnt];
				break;
			}
			
			for (int i = 0; i < cnt; i++) {
				datas [i] = new NwSDataShopItem (list [i] as Hashtable);
			}
		}
		else {
			datas = null;
		}
	}
}
