/*
 * Requests one user's award list. The user id fills the URL pattern and the category name goes as
 * a parameter. On success, makeData turns each "entry" element into a NwDataAwardList, which
 * getData returns.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// 称号リスト取得
// --------------------------------------
public class NwAwardList : NwCmdBase
{
	private NwDataAwardList[] _data;
	
	public NwAwardList () : base()
	{
	}
	
	public void execCmd (long userId, NwAwardConfig.AwardCategory category)
	{
		init();

		setUrlParam(userId.ToString());
		setStrParam("category", NwAwardConfig.getAwardCategoryName(category));
		
		_data = null;

		exec();
	}
	
	protected override void makeData()
	{
		ArrayList array = _result["entry"] as ArrayList;
		int cnt = array.Count;
		if (cnt > 0) {
			_data = new NwDataAwardList[cnt];
			for (int i = 0; i < cnt; ++i) {
				_data[i] = new NwDataAwardList(array[i] as Hashtable);
			}
		} else {
			// An empty entry list leaves null rather than a zero-length array, so getData callers
			// must check for null.
			_data = null;
		}
	}
	
	// 取得データを返します
	public NwDataAwardList[] getData ()
	{
		return _data;
	}
}
