/*
 * Requests the story for an area by appending the area ID and then "begin" or "end" to the URL,
 * and parses the "entry" table into NwDataStoryData. A "forbidden" error response sets
 * ErrorType.FORBIDDEN for getError.
 */
using UnityEngine;
using System.Collections;

public class NwStoryData : NwCmdBase
{
	// 通信エラー
	public enum ErrorType
	{
		NONE,					// エラーなし
		FORBIDDEN,				// このストーリーは閲覧不可
	}

	// --------------------
	// Private Variable
	// --------------------
	NwDataStoryData _data;

	// エラー種別
	ErrorType _error;

	
	// --------------------
	// Public Func.
	// --------------------
	public NwStoryData ()
	{
	}
	
	// 実行
	public void execCmd (long area_id, bool is_finish = false)
	{
		init();
		setUrlParam(area_id.ToString());
		// The two URL parameters are added in this order; e.g. area 12 with is_finish true adds
		// "12" and then "end".
		setUrlParam(!is_finish ? "begin" : "end");

		exec();
	}
	
	// 通信結果からゲームで扱われるデータへと変換する
	protected override void makeData()
	{
		_data = new NwDataStoryData(_result["entry"] as Hashtable);
	}
	
	// エラーチェック
	protected override ParseError checkError(Hashtable result)
	{
		// Only "forbidden" is recognized; any other error text returns PARSE_ERROR.
		ParseError parse_ret = ParseError.INCONSISTENT;		// 読み込んだエラーデータが想定と異なる
		
		//エラー文字列
		string err = result["error"].ToString();
		
		// このストーリー閲覧不可のエラーを読み込む
		if( err == "forbidden" ) {
			_error = ErrorType.FORBIDDEN;
		}
		// それ以外は不正なエラー
		else {
			parse_ret = ParseError.PARSE_ERROR;
		}
		
		return parse_ret;
	}
	
	// 物語データゲッタ
	public NwDataStoryData getData ()
	{
		return _data;
	}
	
	// エラーゲッタ
	public ErrorType getError ()
	{
		return _error;
	}
}
