/*
 * Fetches a page of held supply items. NwSupplyList sends count and, when given, offset; makeData
 * reads the viewer, builds one NwDataSupplyList per "entry" table and stores the total and
 * per-page counts. NwDataSupplyList parses a single item, where only the image version and last
 * consumed time are optional.
 */
using UnityEngine;
using System.Collections;

// -------------------
// 保持しているアイテム
// -------------------
public class NwDataSupplyList
{
	public long		id;				// サプライID
	public long		supply_id;		// サプライマスタID
	public int		image_version;	// 画像登録番号
	public string	name;			// 名前
	public string	description;	// 説明
	public string	last_consumed_time;				// 最終使用日
	public string	last_got_time;				// 最終取得日
	public string	first_got_time;				// 初回取得日
	public int		own_count;		// 最終所持枚数
	public bool		usable;			// 使用可能ならtrue
	
	/// <summary>
	/// The times stay raw strings, and "usable" must parse with bool.Parse, so a value such as "1"
	/// throws.
	/// </summary>
	public NwDataSupplyList(Hashtable result)
	{
		this.id = long.Parse(result["id"].ToString());
		this.supply_id = long.Parse(result["supplyId"].ToString());
		this.image_version = result.ContainsKey ("imageVersion") ? int.Parse (result ["imageVersion"].ToString ()) : 
			AssetBundleManager.DEFAULT_IMAGE_VERSION;
		this.name = result["name"].ToString();
		this.description = result["description"].ToString();
		this.last_consumed_time = result.ContainsKey("lastConsumedTime") ? result["lastConsumedTime"].ToString() : NwConfig.PARAM_NONE_STR;
		this.last_got_time = result["lastGotTime"].ToString();
		this.first_got_time = result["firstGotTime"].ToString();
		this.own_count = int.Parse(result["ownCount"].ToString());
		this.usable = bool.Parse(result["usable"].ToString());
	}
}

// ------------------
// アイテムリスト取得
// ------------------
public class NwSupplyList : NwCmdBase
{
	// トータル件数
	public int total_results;
	
	// 1ページに表示する最大数
	public int items_per_page;
	
	// --------------
	// Private Variable
	// --------------
	
	// 取得データ
	private NwDataSupplyList[] _data;
	
	// ビューワ
	private NwSDataViewer _viewer;
	
	// --------------
	// Public Func.	
	// --------------
	public NwSupplyList() : base()
	{
	}
	
	public void execCmd(int count, int offset = -1)
	{
		init();
		
		// アイテムリストを取得する
		setIntParam("count", count);
		// -1 means no offset, so the parameter is left out of the request.
		if (offset != -1)
		{

			setIntParam("offset", offset);
		}
		
		_data = null;
		
		exec();
	}
	
	// 通信結果からゲームで扱われるデータへと変換する
	protected override void makeData()
	{
		// ビューワ情報を取得する
		_viewer = new NwSDataViewer(_result["viewer"] as Hashtable);
		
		// サプライ一覧取得
		ArrayList array = _result["entry"] as ArrayList;
		int cnt = array.Count;

		// Unlike NwStorageList, an empty page yields a zero-length array rather than null; _data
		// is null after execCmd until makeData runs.
		_data = new NwDataSupplyList[cnt];
		for (int i = 0; i < cnt; ++i) {
			_data[i] = new NwDataSupplyList(array[i] as Hashtable);
		}

		// 総件数取得
		total_results = int.Parse(_result["totalResults"].ToString());
		
		// 1ページ最大数取得
		items_per_page = int.Parse(_result["itemsPerPage"].ToString());
	}
	
	// -------------------------
	// Getter
	// ------------------------
	
	// 取得データを返します
	public NwDataSupplyList[] getData ()
	{
		return _data;
	}
	
	// ビューワデータを返します
	public NwSDataViewer getViewer ()
	{
		return _viewer;
	}
}
