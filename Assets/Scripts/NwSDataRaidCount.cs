/// <summary>
/// 討伐戦挑戦回数データ
/// </summary>
public class NwSDataRaidCount
{
	public int normal;		// 残り通常挑戦回数
	public int evolve;		// 残り進化挑戦回数
	public int limited;		// 残り限定挑戦回数
	public int receive;		// お礼参り挑戦回数
	public int raid;		// 一斉討伐挑戦回数
	public int rescue;		// 救援要請挑戦回数

	public NwSDataRaidCount(System.Collections.Hashtable data)
	{
		normal = int.Parse(data["normal"].ToString());
		evolve = int.Parse(data["evolve"].ToString());
		limited = int.Parse(data["limited"].ToString());
		receive = int.Parse(data["receive"].ToString());
		// The keys "raid" and "rescue" default to 0 when absent, which getRaidEnemyId treats as no
		// remaining attempts.
		raid = data.ContainsKey("raid") ? int.Parse(data["raid"].ToString()) : 0;
		rescue = data.ContainsKey("rescue") ? int.Parse(data["rescue"].ToString()) : 0;
	}

	/// <summary>
	/// Returns a fixed code for the first counter above zero, checked in this order: limited 2,
	/// evolve 1, normal 0, receive 3, raid 4, rescue 5. If every counter is zero or negative it
	/// returns -1. For example, normal 3 with evolve 1 returns 1, because evolve is checked first.
	/// </summary>
	public int getRaidEnemyId()
	{
		if (limited > 0)
		{
			return 2;
		}
		if (evolve > 0)
		{
			return 1;
		}
		if (normal > 0)
		{
			return 0;
		}
		if (receive > 0)
		{
			return 3;
		}
		if (raid > 0)
		{
			return 4;
		}
		if (rescue > 0)
		{
			return 5;
		}
		return -1;
	}
}
