/*
 * Takes one stored weapon out of storage. The user weapon ID is wrapped in a one-element array and
 * sent as "weapons"; success resets the error, and checkError maps "not_have" and "shortage_space"
 * responses to ErrorType.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// 保管している武器を取り出す
// --------------------------------------
public class NwStorageTake : NwCmdBase
{
	public enum ErrorType
	{
		NONE,				// エラーなし
		NOT_HAVE,			// 所持していない
		SHORTAGE_SPACE,		// 空きスペースが足りない
	}
	
	private ErrorType _error;
	
	public NwStorageTake () : base()
	{
	}
	
	public void execCmd (long userWeaponId)
	{
		init();
		
		// 取り出す武器のID
		long[] weapons = new long[1];
		weapons[0] = userWeaponId;
		setArrayParam("weapons", weapons, true);
		
		exec();
	}
	
	protected override void makeData()
	{
		_error = ErrorType.NONE;
	}
	
	// エラーをチェックします。
	protected override ParseError checkError (Hashtable result)
	{
		// Recognized error texts return INCONSISTENT; any other text returns PARSE_ERROR and
		// leaves _error unchanged.
		ParseError parse_ret = ParseError.INCONSISTENT;
		
		string text = result ["error"].ToString ();
		if (text == "not_have") {
			_error = ErrorType.NOT_HAVE;
		}
		else if (text == "shortage_space") {
			_error = ErrorType.SHORTAGE_SPACE;
		}
		else {
			parse_ret = ParseError.PARSE_ERROR;
		}
		return parse_ret;
	}
	
	// --------------------
	// Getter
	// --------------------
	
	// エラーの種類を返します
	public ErrorType getError ()
	{
		return _error;
	}
}
