/*
 * Fetches one page of stored weapons together with paging totals and the header viewer. execCmd
 * sends the count, adds an offset only when one is given, and uses the tutorial request path until
 * the tutorial is finished. makeData turns each "entry" table into NwDataWeaponData and reads the
 * three paging numbers.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// ストレージリスト取得
// strage用に追加
// --------------------------------------
public class NwStorageList : NwCmdBase
{
	// ビューワ
	private NwSDataViewer _viewer;
	
	// 保管取得データ
	private NwDataWeaponData[] _data;
	
	public int total_results;	// 表示件数
	public int items_per_page;	// 1ページに表示する最大数
	public int items_max;		// 可能な最大数
	
	public NwStorageList () : base()
	{
	}
	
	public void execCmd (int count, int offset = -1)
	{
		init();

		// 武器リストの取得する
		setIntParam("count", count);
		// -1 means no offset, so the parameter is left out of the request.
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
		// ビューワ情報を取得する
		_viewer = new NwSDataViewer(_result["viewer"] as Hashtable);

		// 装備可能なものを取得する
		ArrayList array = _result["entry"] as ArrayList;
		int cnt = array.Count;
		// An empty page leaves _data null rather than a zero-length array, so callers must check
		// for null.
		if (cnt > 0) {
			_data = new NwDataWeaponData[cnt];
			for (int i = 0; i < cnt; ++i) {
				_data[i] = new NwDataWeaponData(array[i] as Hashtable);
			}
		} else {
			_data = null;
		}
		this.total_results = int.Parse(_result["totalResults"].ToString());
		this.items_per_page = int.Parse(_result["itemsPerPage"].ToString());
		this.items_max = int.Parse(_result["itemsMax"].ToString());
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
