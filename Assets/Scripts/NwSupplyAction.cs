/*
 * Uses a held supply item and parses the outcome. NwSupplyAction sends the user supply ID in the
 * URL and the use count as a parameter; on success makeData reads the viewer, builds
 * NwDataSupplyAction from "entry" and records no error. NwDataSupplyAction keeps the item kind,
 * the counts before and after use, and the supply state before and after. A "can_not_use" error
 * response sets CAN_NOT_USE.
 */
using UnityEngine;
using System.Collections;

// ------------------
// 保持情報
// ------------------
public class NwDataSupplyAction
{
	// サプライタイプ
	public enum SupplyType
	{
		RECOVER_STAMINA,			// 行動力回復
		RECOVER_BATTLE_COST,		// 配置コマンド回復
		EXPAND_STOCKS_SPACE,		// 武器保管スペース拡張
	}
	
	// データ
	public SupplyType	kind;	// 使ったアイテム
	public int			before;	// 使用前数
	public int			after;	// 使用後数
	
	public NwSDataSupply supply;		// 使用後のデータ
	public NwSDataSupply before_supply;	// 使用前のデータ
	
	public NwDataSupplyAction(Hashtable result)
	{
		// 使ったアイテム
		this.kind = getKind(result["kind"].ToString());
		
		// 使用前数取得
		this.before = int.Parse(result["before"].ToString());
		
		// 使用後数取得
		this.after = int.Parse(result["after"].ToString());
		
		// 使用後のデータ
		this.supply = new NwSDataSupply(result["supply"] as Hashtable);
		
		// 使用前のデータ
		this.before_supply = new NwSDataSupply(result["beforeSupply"] as Hashtable);
	}
	
	// 種別を文字列から取り出す
	private SupplyType getKind(string kindString) {
		
		// Any unrecognized kind text falls through to RECOVER_BATTLE_COST, e.g. "recoverstamina"
		// in lower case maps there because the comparisons are case-sensitive.
		SupplyType spp = SupplyType.RECOVER_BATTLE_COST;
		
		if (kindString.CompareTo("RecoverStamina") == 0) {
			spp = SupplyType.RECOVER_STAMINA;
		} else if (kindString.CompareTo("RecoverBattleCost") == 0) {
			spp = SupplyType.RECOVER_BATTLE_COST;
		} else if (kindString.CompareTo ("ExpandStocksSpace") == 0) {
			spp = SupplyType.EXPAND_STOCKS_SPACE;
		}
		
		return spp;
	}
}

// ------------------
// アイテム使用
// ------------------
public class NwSupplyAction : NwCmdBase
{
	// エラーのタイプ
	public enum ErrorType
	{
		NONE,			// エラーなし
		CAN_NOT_USE,	// 使用できないアイテム
	}
	
	// ------------------
	// Private Variable
	// ------------------
	// 取得データ
	private NwDataSupplyAction _data;
	
	// ビューワ
	private NwSDataViewer _viewer;
	
	// エラーのタイプ
	private ErrorType _error;
	
	// ------------------
	// Public Func.
	// ------------------
	public NwSupplyAction() : base()
	{
	}
	
	/// <summary>
	/// execCmd clears _data but not _viewer, so getViewer returns the previous viewer until
	/// makeData replaces it.
	/// </summary>
	public void execCmd(long userSupplyId, int count)
	{
		// アイテム使用
		init();
	
		// ユーザアイテムID
		setUrlParam(userSupplyId.ToString());
		
		// 使用数
		setIntParam("count", count);
		
		// 取得データ初期化
		_data = null;
		
		exec();
	}
	
	// 通信結果からゲームで扱われるデータへと変換する
	protected override void makeData()
	{
		// viewer取得
		_viewer = new NwSDataViewer(_result["viewer"] as Hashtable);
	
		// アイテム使用時のデータ
		_data = new NwDataSupplyAction(_result["entry"] as Hashtable);
		
		// エラーの種類を初期化
		_error = ErrorType.NONE;
	}
	
	// エラーをチェックします。
	protected override ParseError checkError(Hashtable result)
	{
		// Only "can_not_use" is recognized; any other error text returns PARSE_ERROR and leaves
		// _error unchanged.
		ParseError parse_ret = ParseError.INCONSISTENT;		// 読み込んだエラーデータが想定と異なる
		string err = result["error"].ToString();

		if( err.CompareTo("can_not_use") == 0 ) {
			_error = ErrorType.CAN_NOT_USE;
		} else {
			parse_ret = ParseError.PARSE_ERROR;
		}

		return parse_ret;
	}
	
	// ------------------
	// Getter
	// ------------------
	// データを返します。
	public NwDataSupplyAction getData ()
	{
		return _data;
	}
	
	// viewerを返します。
	public NwSDataViewer getViewer ()
	{
		return _viewer;
	}
	
	// エラーの種類を返します。
	public ErrorType getError()
	{
		return _error;
	}
}
