/*
 * Parses one quest from a hashtable into scalar fields and three child arrays: weapons, raid
 * enemies and treasure items. The constructor reads the scalars first, then hands each list to its
 * setter. Each setter either fills a new array with one element per hashtable or stores null when
 * the list is empty, so callers check for null instead of Length 0.
 */
using System.Collections;

public class NwSDataContinentQuest
{
	public NwSDataContinentQuest(Hashtable result)
	{
		id = long.Parse(result["id"].ToString());
		sub_area_id = long.Parse(result["subAreaId"].ToString());
		area_id = long.Parse(result["areaId"].ToString());
		name = result["name"].ToString();
		priority = int.Parse(result["priority"].ToString());
		now_step = int.Parse(result["nowStep"].ToString());
		total_step = int.Parse(result["totalStep"].ToString());
		quest_enemy_emerged_flag = bool.Parse(result["questEnemyEmergedFlag"].ToString());
		completed_count = int.Parse(result["completedCount"].ToString());
		stamina_cost = int.Parse(result["staminaCost"].ToString());
		exp = int.Parse(result["exp"].ToString());
		min_gold = int.Parse(result["minGold"].ToString());
		max_gold = int.Parse(result["maxGold"].ToString());
		// A missing imageVersion falls back to AssetBundleManager.DEFAULT_IMAGE_VERSION, and a
		// missing lastPlayedTime to PARAM_NONE_STR.
		image_version = result.ContainsKey("imageVersion") ? int.Parse(result["imageVersion"].ToString())
														   : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		last_played_time = result.ContainsKey("lastPlayedTime") ? result["lastPlayedTime"].ToString()
																: NwConfig.PARAM_NONE_STR;
		// weapons, raidEnemies and treasureItems are all required; a missing key makes the
		// setter's data.Count throw.
		setWeaponData(result["weapons"] as ArrayList);
		setEnemyData(result["raidEnemies"] as ArrayList);
		setTreasureData(result["treasureItems"] as ArrayList);
	}

	/// <summary>
	/// Public, so a later call overwrites weapons with the new list's contents, or with null if
	/// that list is empty.
	/// </summary>
	public void setWeaponData(ArrayList data)
	{
		int max = data.Count;
		if (max > 0)
		{
			weapons = new NwSDataQuestWeapon[max];
			for (int ii = 0; ii < max; ii++)
			{
				weapons[ii] = new NwSDataQuestWeapon(data[ii] as Hashtable);
			}
		}
		else
		{
			weapons = null;
		}
	}

	public void setEnemyData(ArrayList data)
	{
		int	max = data.Count;
		if (max > 0) {
			raid_enemies = new NwSDataViewerRaidEnemy[max];
			for (int ii = 0; ii < max; ii++)
			{
				raid_enemies[ii] = new NwSDataViewerRaidEnemy(data[ii] as Hashtable);
			}
		} else {
			raid_enemies = null;
		}
	}

	/// <summary>
	/// Same shape as the weapon and enemy setters; for example, a two-entry list gives a
	/// two-element treasureItems array.
	/// </summary>
	public	void setTreasureData(ArrayList data)
	{
		int	max = data.Count;
		if (max > 0) {
			treasureItems = new NwSDataTreasureItem[max];
			for (int ii = 0; ii < max; ii++)
			{
				treasureItems[ii] = new NwSDataTreasureItem(data[ii] as Hashtable);
			}
		} else {
			treasureItems = null;
		}
	}
	
	public long id;
	public long sub_area_id;
	public long area_id;
	public string name;
	public int priority;
	public int now_step;
	public int total_step;
	public bool quest_enemy_emerged_flag;
	public int completed_count;
	public int stamina_cost;
	public int exp;
	public int min_gold;
	public int max_gold;
	public int image_version;
	public string last_played_time;
	public NwSDataQuestWeapon[] weapons;
	public NwSDataViewerRaidEnemy[] raid_enemies;
	public	NwSDataTreasureItem[] treasureItems;
}
