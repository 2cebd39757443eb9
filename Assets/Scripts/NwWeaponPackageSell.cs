/*
 * Sends a batch of owned weapon ids as weapons[0], weapons[1]… to sell them, keeping the returned
 * viewer on success and the reason code on a rejected request.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// 武器をまとめて売却する
// --------------------------------------
public class NwWeaponPackageSell : NwCmdBase
{
	public enum ErrorType
	{
		NONE,				// エラーなし
		NOT_HAVE,			// 所持していない
		WEAPON_EQUIP,		// 装備中
	}
	
	private ErrorType _error;
	private NwSDataViewer _viewer;
	
	public NwWeaponPackageSell () : base()
	{
	}
	
	public void execCmd (long[] userWeaponIds)
	{
		init();
		
		// 売却する武器のID
		setArrayParam("weapons", userWeaponIds, true);
		
		exec();
	}
	
	protected override void makeData()
	{
		// The viewer and the NONE error kind are set only on success; after a failure _viewer
		// keeps its earlier value.
		_viewer = new NwSDataViewer(_result["viewer"] as Hashtable);
		_error = ErrorType.NONE;
	}
	
	// エラーをチェックします。
	protected override ParseError checkError (Hashtable result)
	{
		ParseError parse_ret = ParseError.INCONSISTENT;
		
		string text = result ["error"].ToString ();
		if (text == "not_have") {
			_error = ErrorType.NOT_HAVE;
		}
		else if (text == "weapon_equip") {
			_error = ErrorType.WEAPON_EQUIP;
		}
		else {
			// An unknown code gives PARSE_ERROR with _error untouched, while not_have and
			// weapon_equip give INCONSISTENT.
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
	
	// 売却後のビューワ(所持ゴールド)を返します
	public NwSDataViewer getViewer ()
	{
		return _viewer;
	}
}
