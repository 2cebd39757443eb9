/// <summary>
/// 戦場探索の宝箱データ
/// </summary>
public class NwSDataQuestTreasure
{
	public int before;					// 変更前
	public int after;					// 変更後
	public NwSDataTreasureItem item;	// ユーザー宝箱アイテム
	/// <summary>
	/// All three keys are required. before and after are kept as sent, and item always holds a new
	/// NwSDataTreasureItem once the constructor returns.
	/// </summary>
	public NwSDataQuestTreasure(System.Collections.Hashtable data)
	{
		before	= int.Parse(data["before"].ToString());
		after	= int.Parse(data["after"].ToString());
		item = new NwSDataTreasureItem(data["item"] as System.Collections.Hashtable);
	}
}
