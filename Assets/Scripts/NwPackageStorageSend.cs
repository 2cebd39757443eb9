/*
 * Sends a batch of owned weapon ids as weapons[0], weapons[1]… to move them into storage, and
 * records why a rejected request failed. makeData sets NONE on success, and checkError maps the
 * command's error codes for getError.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// 武器をまとめて倉庫に預ける
// --------------------------------------
public class NwPackageStorageSend : NwCmdBase
{
	public enum ErrorType
	{
		NONE,				// エラーなし
		NOT_HAVE,			// 所持していない
		SHORTAGE_SPACE,		// 倉庫の空きが足りない
	}
	
	private ErrorType _error;
	
	public NwPackageStorageSend () : base()
	{
	}
	
	public void execCmd (long[] userWeaponIds)
	{
		init();
		
		// 預ける武器のID
		setArrayParam("weapons", userWeaponIds, true);
		
		exec();
	}
	
	protected override void makeData()
	{
		_error = ErrorType.NONE;
	}
	
	// エラーをチェックします。
	protected override ParseError checkError (Hashtable result)
	{
		ParseError parse_ret = ParseError.INCONSISTENT;
		
		string text = result ["error"].ToString ();
		// not_have and shortage_space both return INCONSISTENT, with the kind stored for getError.
		if (text == "not_have") {
			_error = ErrorType.NOT_HAVE;
		}
		else if (text == "shortage_space") {
			_error = ErrorType.SHORTAGE_SPACE;
		}
		else {
			// An unrecognized code returns PARSE_ERROR and leaves _error unchanged.
			parse_ret = ParseError.PARSE_ERROR;
		}
		return parse_ret;
	}
	
	// エラーの種類を返します
	public ErrorType getError ()
	{
		return _error;
	}
}
