/*
 * Holds one user search result: the searched alias ID, which must be present and numeric, and the
 * found user, which is null when the response has no "resultUser" key.
 */
using UnityEngine;
using System.Collections;

// ----------------------------------
// ユーザー検索で使用するクラス
// ----------------------------------
public class NwDataSearchUser
{
	public long alias_id;				// プレイヤーID
	public NwSDataSearchUser result_user;	// 検索したユーザー
	
	public NwDataSearchUser(Hashtable result)
	{
		// プレイヤーID
		this.alias_id = long.Parse(result["aliasId"].ToString());
		
		// 検索したユーザー
		this.result_user = result.ContainsKey("resultUser") ? new NwSDataSearchUser(result["resultUser"] as Hashtable) : null;
	}
}
