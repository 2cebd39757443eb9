/*
 * Requests the owned weapon list with a count and an optional offset, then parses the viewer, each
 * weapon entry and the paging totals from the reply. Until TutorialManager reports the end,
 * requests are queued with execTutorial.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// 所持武器リスト取得
// --------------------------------------
public class NwWeaponList : NwCmdBase
{
	// ビューワ
	private NwSDataViewer _viewer;
	
	// 所持武器データ
	private NwDataWeaponData[] _data;
	
	public int total_results;	// 表示件数
	public int items_per_page;	// 1ページに表示する最大数
	
	public NwWeaponList () : base()
	{
	}
	
	// count = 100 は全ての武器を取得
	public void execCmd (int count = 100, int offset = -1)
	{
		init();

		setIntParam("count", count);
		// An offset of -1 means none, so no offset parameter is sent.
		if (offset != -1)
		{
			setIntParam("offset", offset);
		}
		
		_data = null;

		if (TutorialManager.isEnd ()) {
			exec();
		} else {
			execTutorial();
		}
	}
	
	// 通信結果からゲームで扱われるデータへと変換する
	protected override void makeData()
	{
		_viewer = new NwSDataViewer(_result["viewer"] as Hashtable);

		ArrayList array = _result["entry"] as ArrayList;
		int cnt = array.Count;
		if (cnt > 0) {
			_data = new NwDataWeaponData[cnt];
			for (int i = 0; i < cnt; ++i) {
				_data[i] = new NwDataWeaponData(array[i] as Hashtable);
			}
		} else {
			// An empty entry list leaves _data null, not a zero-length array.
			_data = null;
		}
		// totalResults and itemsPerPage are required, since a missing key makes ToString throw.
		this.total_results = int.Parse(_result["totalResults"].ToString());
		this.items_per_page = int.Parse(_result["itemsPerPage"].ToString());
	}
	
	// -------------------------
	// Getter
	// -------------------------
	
	// 取得データを返します
	public NwDataWeaponData[] getData ()
	{
		return _data;
	}
	
	// ビューワを返します
	public NwSDataViewer getViewer ()
	{
		return _viewer;
	}
}
