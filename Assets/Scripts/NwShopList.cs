/*
 * Fetches the shop listing without parameters and wraps the response's "entry" table in
 * NwDataShopList; getData returns null until makeData has run for the current request.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// ショッピング画面用のデータ取得
// --------------------------------------
public class NwShopList : NwCmdBase
{
	private NwDataShopList _data;
	
	public NwShopList () : base()
	{
	}
	
	public void execCmd ()
	{
		init ();
		_data = null;

		exec();
	}
	
	protected override void makeData()
	{
		// ショッピング用のデータ取得
		_data = new NwDataShopList(_result["entry"] as Hashtable);
	}
	
	// -----------------
	// Getter
	// -----------------
	
	// 取得データを返します。
	public NwDataShopList getData ()
	{
		return _data;
	}
}
