/*
 * Requests a user's profile by ID, or the caller's own profile when no ID is given, and turns the
 * response's "viewer" and "entry" tables into objects that the getters return. execCmd resets the
 * base state, sets one URL parameter and runs the request.
 */
using UnityEngine;
using System.Collections;

// ------------------
// ユーザID指定のユーザ情報
// ------------------
public class NwAliasUserData : NwCmdBase
{
	// ビューワ
	private NwSDataViewer _viewer;
	
	// データ
	private NwDataUserData _data;
	
	// --------------
	// Public Func.	
	// --------------
	public NwAliasUserData() : base()
	{
	}
	
	public void execCmd(long userId = -1)
	{
		// user/{userid}の取得。引数無しならmeの取得
		init();
		
		if (userId != -1) {
			// The ID is zero-padded to nine digits, e.g. 42 is sent as "000000042"; -1 means
			// "self", so it cannot be requested as a real ID.
			setUrlParam(userId.ToString("000000000"));
		} else {
			setUrlParam("@me");
		}
		
		// Cleared so getData returns null until makeData fills it for this request.
		_data = null;
		
		exec();
	}
	
	// 通信結果からゲームで扱われるデータへと変換する
	protected override void makeData()
	{
		// ビューワ情報を取得する
		_viewer = new NwSDataViewer(_result["viewer"] as Hashtable);
		
		// ユーザ情報を取得する
		_data = new NwDataUserData(_result["entry"] as Hashtable);
	}
	
	// -------------------------
	// Getter
	// ------------------------
	
	// データを返します
	public NwDataUserData getData ()
	{
		return _data;
	}
	
	// ビューワを返します
	public NwSDataViewer getViewer ()
	{
		return _viewer;
	}
}
