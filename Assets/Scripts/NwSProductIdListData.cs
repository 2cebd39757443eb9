/*
 * Holds one purchasable product entry: product ID, name, price, coin amount and action key, all
 * kept as strings. Every key is optional; missing ones become NwConfig.PARAM_NONE_STR, except
 * actionKey, which gets the fixed text "ActionKey is nothing".
 */
using UnityEngine;
using System.Collections;

public class NwSProductIdListData
{
	public string product_id;
	public string name;
	public string price;
	public string coin;
	public string actionKey;
	
	public NwSProductIdListData (Hashtable result)
	{
		// アイテムのプロダクトID
		this.product_id = result.ContainsKey("productId") ? result["productId"].ToString() : NwConfig.PARAM_NONE_STR;
		// アイテムの名前
		this.name = result.ContainsKey("name") ? result["name"].ToString() : NwConfig.PARAM_NONE_STR;
		// アイテムの値段
		this.price = result.ContainsKey("price") ? result["price"].ToString() : NwConfig.PARAM_NONE_STR;
		// アイテムのコイン
		this.coin = result.ContainsKey("coin") ? result["coin"].ToString() : NwConfig.PARAM_NONE_STR;
		// アクションキー
		this.actionKey = result.ContainsKey("actionKey") ? result["actionKey"].ToString() : "ActionKey is nothing";
	}
}
