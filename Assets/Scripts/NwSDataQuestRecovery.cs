/// <summary>
/// 戦場探索の各リフレッシュ回数回復データ
/// </summary>
public class NwSDataQuestRecovery
{
	public int recovered;		// 回復回数
	public int before;			// 変更前
	public int after;			// 変更後
	/// <summary>
	/// This shape is used by NwSDataQuestValue for both stamina and battle cost, and all three keys
	/// are required. For example, recovered 2, before 3 and after 5 are stored as sent.
	/// </summary>
	public NwSDataQuestRecovery(System.Collections.Hashtable data)
	{
		recovered	= int.Parse(data["recovered"].ToString());
		before		= int.Parse(data["before"].ToString());
		after		= int.Parse(data["after"].ToString());
	}
}
