/*
 * Fetches the caller's own my-page data through "@me" and parses the "entry" table into
 * NwDataUserMypage and the "viewer" table into NwSDataViewerStatusHeader.
 */
using UnityEngine;
using System.Collections;

// ------------------
// マイページ情報
// ------------------
public class NwUserMypage : NwCmdBase
{
	// ---------------
	// Private Variable
	// ---------------

	// 取得データ
	private NwDataUserMypage _data;
	
	private NwSDataViewerStatusHeader _viewer;
	
	// ---------------
	// Public Func.	
	// ---------------
	public NwUserMypage() : base()
	{
	}
	
	public void execCmd()
	{
		init();
	
		// 自分のユーザ情報を取得する
		setUrlParam("@me");
		
		// _viewer is not cleared here, so getViewer returns the previous header until makeData
		// runs.
		_data = null;
		
		exec();
	}
	
	// 通信結果からゲームで扱われるデータへと変換する
	protected override void makeData()
	{
		_data = new NwDataUserMypage (_result ["entry"] as Hashtable);
		// Building the header also overwrites UserData.rest_greet_count, so makeData changes
		// global state.
		_viewer = new NwSDataViewerStatusHeader (_result ["viewer"] as Hashtable);
	}
	
	// ------------------------
	// Getter
	// ------------------------
	
	// 取得データを返す
	public NwDataUserMypage getData ()
	{
		return _data;
	}
	
	// Viewer情報を返す
	public NwSDataViewerStatusHeader getViewer ()
	{
		return _viewer;
	}
}
