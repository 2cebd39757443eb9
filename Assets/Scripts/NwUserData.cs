/*
 * Fetches a user's profile by ID, or the caller's own through "@me" when no ID is given, and
 * parses the "viewer" and "entry" tables. Unlike NwAliasUserData, the ID goes into the URL without
 * padding.
 */
using UnityEngine;
using System.Collections;

// ------------------
// ユーザ情報
// ------------------
public class NwUserData : NwCmdBase
{
	// --------------
	// Private Variable
	// --------------
	
	// ビューワ
	private NwSDataViewer _viewer;
	
	// データ
	private NwDataUserData _data;
	
	// --------------
	// Public Func.	
	// --------------
	public NwUserData() : base()
	{
	}
	
	public void execCmd(long userId = -1)
	{
		// user/meorユーザIDの取得
		init();
		
		// ユーザ情報の取得。idが無かったらMEの情報
		if (userId != -1) {
			// e.g. 42 is sent as "42"; -1 cannot be requested because it means "self".
			setUrlParam(userId.ToString());
		} else {
			setUrlParam("@me");
		}
		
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
