/// <summary>
/// 討伐フロー演出UI用のレイドの猛獣データ
/// </summary>
public class NwSDataRaidEnemy : NwDataRaidEnemyBase
{
	public long quest_id;							// レイドの猛獣で戦場探索になっている場合、戦場のIDが入る
	public NwSDataRaidEnemyWeapon[] weapons;		// レイドの猛獣の予告武器配列

	/// <summary>
	/// The NwDataRaidEnemyBase constructor reads the same table before this body runs, so any key
	/// the base class requires must also be present.
	/// </summary>
	public NwSDataRaidEnemy(System.Collections.Hashtable data) : base(data)
	{
		// An absent "questId" stores the int sentinel NwConfig.PARAM_NONE_INT in this long field.
		quest_id = data.ContainsKey("questId") ? long.Parse(data["questId"].ToString()) : NwConfig.PARAM_NONE_INT;
		// An absent key and an empty "weapons" list both leave weapons null. Otherwise there is
		// one preview weapon per element, in list order.
		if (data.ContainsKey("weapons"))
		{
			System.Collections.ArrayList list = data["weapons"] as System.Collections.ArrayList;
			int num = list.Count;
			if (num > 0)
			{
				weapons = new NwSDataRaidEnemyWeapon[num];
				for (int i = 0; i < num; i++)
				{
					weapons[i] = new NwSDataRaidEnemyWeapon(list[i] as System.Collections.Hashtable);
				}
			}
			else
			{
				weapons = null;
			}
		}
		else
		{
			weapons = null;
		}
	}
}
