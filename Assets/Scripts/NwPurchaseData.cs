/*
 * Handles the purchase-related server commands: fetching the product ID list (one class for each
 * platform), opening an Android purchase order, and sending an iOS receipt or Android signed
 * purchase data for verification. Each command class runs the same cycle. execCmd calls init,
 * clears the last result, sets request parameters and calls exec. The makeData override then turns
 * the parsed response table _result into typed data from its "viewer" and "entry" keys, and
 * checkError maps the server's "error" string to a class-specific ErrorType. The Android receipt
 * command reuses the iOS command's ErrorType and result type.
 */
using System.Collections;

//-----------------------------------
// 課金商品ID一覧取得
//-----------------------------------
public class NwProductIdList : NwCmdBase
{
	public NwProductIdList ()
	{
	}

	/// <summary>
	/// Clearing _data before exec means getData cannot hand back a result from an earlier run
	/// unless makeData fills it again.
	/// </summary>
	public void execCmd()
	{
		init ();
		
		_data = null;
		
		// 実行
		exec();
	}
	
	/// <summary>
	/// Requires "entry" to be a list: if it is missing or not a list, the as cast yields null and
	/// entries.Count throws. Each element becomes one NwSProductIdListData in server order; for
	/// example, three entries give an array of length 3 and getCount 3. An empty list leaves _data
	/// null with getCount 0, so callers must check for null rather than for zero length.
	/// </summary>
	protected override void makeData()
	{
		_viewer = new NwSPurchaseViewerData(_result["viewer"] as Hashtable);

		ArrayList entries = _result["entry"] as ArrayList;
		tmp_count = entries.Count;
		if(tmp_count > 0)
		{
			_data = new NwSProductIdListData[tmp_count];
			for(int count=0; count<tmp_count; count++)
			{
				_data[count] = new NwSProductIdListData(entries[count] as Hashtable);
			}
		}
		else
		{
			_data = null;
		}
	}
	


	//--------------------------------------------------
	
	public NwSProductIdListData[] getData()
	{
		return _data;
	}
	
	public NwSPurchaseViewerData getViewerData()
	{
		return _viewer;
	}

	public int getCount()
	{
		return tmp_count;
	}
	
	private NwSProductIdListData[] _data;
	private NwSPurchaseViewerData _viewer;
	private int tmp_count;
}



//-----------------------------------
// Android用：課金商品ID一覧取得
//-----------------------------------
public class NwProductIdListForAndroid : NwCmdBase
{
	public NwProductIdListForAndroid ()
	{
	}
	
	public void execCmd()
	{
		init ();
		
		_data = null;
		
		// 実行
		exec();
	}
	
	/// <summary>
	/// Same parsing as NwProductIdList.makeData: an empty entry list gives null data and a count of
	/// 0, not an empty array.
	/// </summary>
	protected override void makeData()
	{
		_viewer = new NwSPurchaseViewerData(_result["viewer"] as Hashtable);
		
		ArrayList entries = _result["entry"] as ArrayList;
		tmp_count = entries.Count;
		if(tmp_count > 0)
		{
			_data = new NwSProductIdListData[tmp_count];
			for(int count=0; count<tmp_count; count++)
			{
				_data[count] = new NwSProductIdListData(entries[count] as Hashtable);
			}
		}
		else
		{
			_data = null;
		}
	}
	
	
	
	//--------------------------------------------------
	
	public NwSProductIdListData[] getData()
	{
		return _data;
	}
	
	public NwSPurchaseViewerData getViewerData()
	{
		return _viewer;
	}
	
	public int getCount()
	{
		return tmp_count;
	}
	
	private NwSProductIdListData[] _data;
	private NwSPurchaseViewerData _viewer;
	private int tmp_count;
}



//-----------------------------------
// Android用：課金起票
//-----------------------------------
public class NwDataPurchaseStartForAndroid
{
	public NwDataPurchaseStartForAndroid(Hashtable result)
	{
		// payload is optional in the entry; when it is absent the field holds
		// NwConfig.PARAM_NONE_STR, so callers compare against that constant rather than against
		// null.
		payload	= result.ContainsKey("payload")	? result["payload"].ToString()	: NwConfig.PARAM_NONE_STR;
	}
	
	public string	payload				;//	[受け取り、送付]内部で発注IDをセットする
}



//-----------------------------------
// Android用：課金起票
//-----------------------------------
public class NwPurchaseStartForAndroid : NwCmdBase
{
	public NwPurchaseStartForAndroid()
	{
	}
	
	public void execCmd( string productId )
	{
		init ();
		
		_data = null;
		
		// パラメータ設定
		setStrParam( "productId", productId );
		
		// 実行
		exec();
	}
	
	protected override void makeData()
	{
		_data = new NwDataPurchaseStartForAndroid (_result["entry"] as Hashtable);
	}
	
	/// <summary>
	/// Only product_not_found is recognised: it sets _error to NOT_FOUND and reports INCONSISTENT.
	/// Any other string reports PARSE_ERROR and leaves _error unchanged. The table must hold an
	/// "error" key, or ToString on the missing value throws.
	/// </summary>
	protected override NwCmdBase.ParseError checkError(Hashtable result)
	{
		// 整合性エラー
		NwCmdBase.ParseError	res = NwCmdBase.ParseError.INCONSISTENT;
		
		string errStr = result["error"].ToString();
		switch ( errStr )
		{
			// 課金アイテムが見つからない
		case "product_not_found":
			_error = ErrorType.NOT_FOUND;
			break;
			
		default:
			res = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return res;
	}
	
	//--------------------------------------------------
	
	public NwDataPurchaseStartForAndroid getData()
	{
		return _data;
	}
	
	public ErrorType getError()
	{
		return _error;
	}
	
	//--------------------------------------------------
	
	public enum ErrorType
	{
		NONE,
		NOT_FOUND,	// 課金アイテムが見つからない
	}
	
	//--------------------------------------------------
	
	private NwDataPurchaseStartForAndroid _data;
	private ErrorType			_error;
}




//-----------------------------------
// 課金処理。サーバーとの購入情報の検証。（iOS）
//-----------------------------------
public class NwReceiptSend : NwCmdBase
{
	public NwReceiptSend()
	{
	}
	
	public void execCmd( string receipt )
	{
		init ();
		
		_data = null;
		
		setStrParam( "receipt", receipt );
		exec ();
	}
	
	/// <summary>
	/// Success path: resets _error to NONE so that a code left by an earlier failed call on the
	/// same instance is not reported.
	/// </summary>
	protected override void makeData ()
	{
		_viewer = new NwSPurchaseViewerData(_result["viewer"] as Hashtable);
		_data = new NwDataReceiptSend( _result["entry"] as Hashtable );
		_error = ErrorType.NONE;
	}
	
	/// <summary>
	/// Three codes are recognised and report INCONSISTENT with _error set; for example,
	/// already_purchased gives ALREADY_PURCHASED. Any other string yields PARSE_ERROR with _error
	/// untouched, so after a PARSE_ERROR getError may still show NONE or an older value.
	/// </summary>
	protected override NwCmdBase.ParseError checkError(Hashtable result)
	{
		// 整合性エラー
		NwCmdBase.ParseError res = NwCmdBase.ParseError.INCONSISTENT;

		string errStr = result["error"].ToString();
		switch ( errStr )
		{
			// レシート情報の検証エラー
		case "receipt_verify_failed":
			_error = ErrorType.VERIFY_FAILED;
			break;

			// 入力情報の不正エラー
		case "product_not_found":
			_error = ErrorType.NOT_FOUND;
			break;

			// 購入状態の不正エラー
		case "already_purchased":
			_error = ErrorType.ALREADY_PURCHASED;
			break;			
			
		default:
			res = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return res;
	}
	
	//--------------------------------------------------
	
	public NwDataReceiptSend getData()
	{
		return _data;
	}

	public NwSPurchaseViewerData getViewer()
	{
		return _viewer;
	}

	public ErrorType getError()
	{
		return _error;
	}
	
	//--------------------------------------------------
		
	public enum ErrorType
	{
		NONE,
		VERIFY_FAILED,		// レシート情報の検証エラー
		NOT_FOUND,			// 入力情報の不正エラー
		ALREADY_PURCHASED,	// 購入状態の不正エラー
	}
	
	//--------------------------------------------------
	
	private NwDataReceiptSend _data;
	private NwSPurchaseViewerData _viewer;
	private ErrorType		_error;
}



//-----------------------------------
// 課金処理。サーバーとの購入情報の検証。（Android）
//-----------------------------------
public class NwReceiptSendForAndroid : NwCmdBase
{
	public NwReceiptSendForAndroid()
	{
	}
	
	/// <summary>
	/// Android sends the signed purchase data and its signature as two parameters, where iOS sends
	/// a single receipt.
	/// </summary>
	public void execCmd( string signedData, string signature )
	{
		init ();
		
		_data = null;
		
		setStrParam( "purchaseData", signedData );
		setStrParam( "dataSignature", signature );
		exec ();
	}
	
	protected override void makeData ()
	{
		_viewer = new NwSPurchaseViewerData(_result["viewer"] as Hashtable);
		_data = new NwDataReceiptSend( _result["entry"] as Hashtable );
		_error = NwReceiptSend.ErrorType.NONE;
	}
	
	/// <summary>
	/// Same mapping as NwReceiptSend.checkError, except that the verification failure arrives as
	/// order_verify_failed instead of receipt_verify_failed. Both map to VERIFY_FAILED, so one
	/// switch on the shared ErrorType covers both platforms.
	/// </summary>
	protected override NwCmdBase.ParseError checkError(Hashtable result)
	{
		// 整合性エラー
		NwCmdBase.ParseError res = NwCmdBase.ParseError.INCONSISTENT;
		
		string errStr = result["error"].ToString();
		switch ( errStr )
		{
			// レシート情報の検証エラー
		case "order_verify_failed":
			_error = NwReceiptSend.ErrorType.VERIFY_FAILED;
			break;
			
			// 入力情報の不正エラー
		case "product_not_found":
			_error = NwReceiptSend.ErrorType.NOT_FOUND;
			break;
			
			// 購入状態の不正エラー
		case "already_purchased":
			_error = NwReceiptSend.ErrorType.ALREADY_PURCHASED;
			break;			
			
		default:
			res = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return res;
	}
	
	//--------------------------------------------------
	
	public NwDataReceiptSend getData()
	{
		return _data;
	}
	
	public NwSPurchaseViewerData getViewer()
	{
		return _viewer;
	}
	
	public NwReceiptSend.ErrorType getError()
	{
		return _error;
	}
	
	//--------------------------------------------------
	
	private NwDataReceiptSend	_data;
	private NwSPurchaseViewerData  _viewer;
	private NwReceiptSend.ErrorType			_error;
}
