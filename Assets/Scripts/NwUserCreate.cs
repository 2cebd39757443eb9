/*
 * Registers a new user by sending the nickname as a UTF-8 parameter, then reads the returned ID,
 * username and password from the "entry" table into NwDataUserCreate. getData returns null until
 * makeData has run for the current request.
 */
using UnityEngine;
using System.Collections;

// ------------------
// ゲームをはじめから始める
// ------------------
public class NwUserCreate : NwCmdBase
{
	// ---------------
	// Private Variable
	// ---------------
	
	// 取得データ
	private NwDataUserCreate _data;
	
	// ---------------
	// Public Func.	
	// ---------------
	public NwUserCreate() : base()
	{
	}
	
	public void execCmd(string nickname)
	{
		init();
		
		// ユーザの名前
		setUTF8Param("nickname", nickname);
		
		_data = null;
		
		exec();
	}
	
	// 通信結果からゲームで扱われるデータへと変換する
	protected override void makeData()
	{
		// ユーザ登録の情報を取得する
		_data = new NwDataUserCreate(_result["entry"] as Hashtable);
	}
	
	// -------------------------
	// Getter
	// ------------------------
	
	// データを返します
	public NwDataUserCreate getData ()
	{
		return _data;
	}
}
