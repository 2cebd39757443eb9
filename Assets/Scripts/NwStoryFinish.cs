/*
 * Sends the same area plus begin/end request as NwStoryData but parses no payload; the only
 * recognized error is "forbidden", exposed through getError.
 */
using UnityEngine;
using System.Collections;

public class NwStoryFinish : NwCmdBase
{
	// 通信エラー
	public enum ErrorType
	{
		NONE,					// エラーなし
		FORBIDDEN,				// ストーリー閲覧不可
	}
	
	// --------------------
	// Private Variable
	// --------------------

	// エラー種別
	ErrorType _error;
	
	// --------------------
	// Public Func.
	// --------------------
	public NwStoryFinish ()
	{
	}
	
	// 実行
	public void execCmd (long area_id, bool is_finish = false)
	{
		init();
		setUrlParam(area_id.ToString());
		// e.g. area 5 with is_finish false adds "5" and then "begin".
		setUrlParam(!is_finish ? "begin" : "end");
		
		exec();
	}
	
	// 通信結果からゲームで扱われるデータへと変換する（取得データなし）
	protected override void makeData()
	{
	}
	
	// エラーチェック
	protected override ParseError checkError(Hashtable result)
	{
		// Returns INCONSISTENT for "forbidden" and PARSE_ERROR for any other error text, which
		// leaves _error as it was.
		ParseError parse_ret = ParseError.INCONSISTENT;		// 読み込んだエラーデータが想定と異なる
		
		//エラー文字列
		string err = result["error"].ToString();
		
		// ストーリー閲覧不可のエラーを読み込む
		if( err == "forbidden" ) {
			_error = ErrorType.FORBIDDEN;
		}
		// それ以外は不正なエラー
		else {
			parse_ret = ParseError.PARSE_ERROR;
		}
		
		return parse_ret;
	}
	
	// --------------------
	// Getter
	// --------------------
	
	// エラー情報ゲッタ
	public ErrorType getError ()
	{
		return _error;
	}
}
