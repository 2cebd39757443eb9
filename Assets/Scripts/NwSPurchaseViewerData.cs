/*
 * Reads the user ID and coin count from the viewer table of a purchase response. Coins come from
 * the nested "detail" table, which must exist; missing values fall back to NwConfig placeholders.
 */
using UnityEngine;
using System.Collections;

// --------------------------
//アイテム購入した時の
//viewer情報を操作するクラス
// --------------------------
public class NwSPurchaseViewerData
{
	public string id;			// ユーザID
	public int coin;			// コイン
	
	public NwSPurchaseViewerData (Hashtable result)
	{
		Hashtable detail = result["detail"] as Hashtable;
		
		// ユーザID
		this.id = result.ContainsKey("id") ? result["id"].ToString() : NwConfig.PARAM_NONE_STR;
		// コイン
		this.coin = detail.ContainsKey("coin") ? int.Parse(detail["coin"].ToString()) : NwConfig.PARAM_NONE_INT;
	}
}
