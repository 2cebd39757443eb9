/// <summary>
/// 参加者リストデータ
/// </summary>
public class NwSDataRaidEntrants
{
	public long user_id;				// ID
	public long job_avater_id ;			// ジョブアバターID
	public string nickname;				// ニックネーム
	public int total_damage;			// 総ダメージ
	public string ticket_got_time;		// チケット取得時間

	/// <summary>
	/// All five keys are required. "id" feeds user_id, and "ticketGotTime" is kept as the raw
	/// string rather than parsed into a time value.
	/// </summary>
	public NwSDataRaidEntrants(System.Collections.Hashtable data)
	{
		user_id = long.Parse(data["id"].ToString());
		job_avater_id = long.Parse(data["jobAvatarId"].ToString());
		nickname = data["nickname"].ToString();
		total_damage = int.Parse(data["totalDamage"].ToString());
		ticket_got_time = data["ticketGotTime"].ToString();
	}
}
