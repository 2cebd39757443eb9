/*
 * Buys a quantity of one shop item, sending the item ID in the URL and the quantity as a
 * parameter. On success makeData records no error; when the response carries an error, checkError
 * maps the known texts to ErrorType, which getError returns.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// ショップでの購入
// --------------------------------------
public class NwShopBuy : NwCmdBase
{
	public enum ErrorType
	{
		NONE,					// エラーなし
		SHORTAGE_COIN,			// コインが足りない
		ALREADY_CLOSED,			// 販売終了
		OVER_QUANTITY_LIMIT,	// 数量制限エラー
		OVER_TIME_LIMIT,		// 期間制限エラー
	}
	
	/// <summary>
	/// execCmd does not reset this, so it keeps the previous outcome until makeData or checkError
	/// runs.
	/// </summary>
	private ErrorType _error;
	
	public NwShopBuy () : base()
	{
	}
	
	public void execCmd (long shopItemId, int purchaseQuantity)
	{
		// 商店での購入を行います
		init();
		
		// 武器、アイテムのID
		setUrlParam(shopItemId.ToString());
		
		// 購入数量
		setIntParam("quantity", purchaseQuantity);
		
		exec();
	}
	
	protected override void makeData()
	{
		_error = ErrorType.NONE;
	}
	
	// エラーをチェックします。
	protected override ParseError checkError (Hashtable result)
	{
		// Known error texts keep INCONSISTENT and only an unrecognized text returns PARSE_ERROR;
		// e.g. "shortage_coin" sets SHORTAGE_COIN and returns INCONSISTENT.
		ParseError parse_ret = ParseError.INCONSISTENT;
		
		string text = result ["error"].ToString ();
		if (text == "shortage_coin") {
			_error = ErrorType.SHORTAGE_COIN;
		}
		else if (text == "already_closed") {
			_error = ErrorType.ALREADY_CLOSED;
		}
		else if (text == "over_quantity_limit") {
			_error = ErrorType.OVER_QUANTITY_LIMIT;
		}
		else if (text == "over_time_limit") {
			_error = ErrorType.OVER_TIME_LIMIT;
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
