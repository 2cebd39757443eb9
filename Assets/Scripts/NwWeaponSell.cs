/*
 * Sells one owned weapon. execCmd resets the command, sends the user weapon ID as the URL
 * parameter and runs it. checkError maps the server's error text to an ErrorType, which callers
 * read through getError after a failure.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// 武器を 1 つ売却する
// --------------------------------------
public class NwWeaponSell : NwCmdBase
{
	public enum ErrorType
	{
		NONE,				// エラーなし
		WEAPON_EQUIP,		// 装備中
		SQL_ERROR,			// 所持していない
	}
	
	private ErrorType _error;
	
	public NwWeaponSell () : base()
	{
	}
	
	public void execCmd (long userWeaponId)
	{
		init();
		
		// 売却する武器のID
		setUrlParam(userWeaponId.ToString());
		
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
		if (text == "weapon_equip") {
			_error = ErrorType.WEAPON_EQUIP;
		}
		else if (text == "not_have") {
			_error = ErrorType.SQL_ERROR;
		}
		else {
			// Error text other than the two known codes is reported as PARSE_ERROR and leaves
			// _error unchanged.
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
