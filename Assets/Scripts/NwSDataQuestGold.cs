/// <summary>
/// 戦場探索のゴールドデータ
/// </summary>
public class NwSDataQuestGold
{
	public int got;		// 入手ゴールド
	public int before;	// 変更前
	public int after;	// 変更後
	/// <summary>
	/// All three keys are required and are copied as sent. For example, got 50, before 100 and
	/// after 150 are stored unchanged; after is not recomputed from before + got.
	/// </summary>
	public NwSDataQuestGold(System.Collections.Hashtable data)
	{
		got		= int.Parse(data["got"].ToString());
		before	= int.Parse(data["before"].ToString());
		after	= int.Parse(data["after"].ToString());
	}
}
