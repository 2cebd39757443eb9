/*
 * Searches for a user by alias ID: execCmd resets the base state, clears earlier results, sends
 * the alias ID as a string parameter and runs the request. makeData builds a guild viewer and the
 * search result from the response's "viewer" and "entry" tables.
 */
using UnityEngine;
using System.Collections;

// ------------------------------
// ユーザーを検索するクラス
// ------------------------------
public class NwSearchUser : NwCmdBase
{
	public NwSDataGuildViewer _viewer;	// ビューワ
	public NwDataSearchUser _data;				// 検索したユーザーの情報
	
	public NwSearchUser () : base()
	{
	}
	
	public void execCmd (string userAliasId)
	{
		// ユーザーを検索する
		init();

		// Both fields are cleared so results from an earlier search are not returned for this one.
		_data = null;
		_viewer = null;
		
		//ユーザのエイリアスIDを送る
		setStrParam("aliasId", userAliasId);
		
		exec();
	}
	
	// 情報取得
	protected override void makeData ()
	{
		// viewerの取得
		_viewer = new NwSDataGuildViewer (_result ["viewer"] as Hashtable);
		
		// ユーザー検索情報の取得
		_data = new NwDataSearchUser (_result ["entry"] as Hashtable);
	}
	
	// --------------------
	// Getter
	// --------------------
	
	// ユーザー情報を取得
	public NwDataSearchUser getData ()
	{
		return _data;
	}
	
	// Viewer情報を返す
	public NwSDataGuildViewer getViewer ()
	{
		return _viewer;
	}
}
