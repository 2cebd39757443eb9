/*
 * Holds one participant's post-battle summary parsed from a hashtable. Identity and avatar fields
 * are required, reward and PvP counters are optional and default to NwConfig.PARAM_NONE_INT, and
 * an optional treasures list is expanded into NwSDataRaidActionTreasure objects.
 */
using System.Collections;

public class NwSDataBattleFinishUser
{
	public NwSDataBattleFinishUser(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		// A missing nickname falls back to the static UserData.nickname, so an entry without one
		// is shown with that stored name.
		nickname = data.ContainsKey("nickname") ? data["nickname"].ToString() : UserData.nickname;
		avatar_id = long.Parse(data["jobAvatarId"].ToString());
		level = int.Parse(data["level"].ToString());
		image_ver = int.Parse(data["jobAvatarImageVersion"].ToString());
		// Each optional counter below follows the same pattern: an absent key gives
		// PARAM_NONE_INT, and a present key is parsed with int.Parse.
		pvp_exp = data.ContainsKey ("pvpExp") ? int.Parse (data ["pvpExp"].ToString ())
											  : NwConfig.PARAM_NONE_INT;
		pvp_rank = data.ContainsKey ("pvpRank") ? data ["pvpRank"].ToString () : NwConfig.PARAM_NONE_STR;
		got_exp = data.ContainsKey ("gotExp") ? int.Parse (data ["gotExp"].ToString ())
											  : NwConfig.PARAM_NONE_INT;
		got_pvp_exp = data.ContainsKey("gotPvpExp") ? int.Parse(data["gotPvpExp"].ToString())
													: NwConfig.PARAM_NONE_INT;
		win_count = data.ContainsKey("pvpWinCount") ? int.Parse(data["pvpWinCount"].ToString())
													: NwConfig.PARAM_NONE_INT;
		lose_count = data.ContainsKey("pvpLoseCount") ? int.Parse(data["pvpLoseCount"].ToString())
													  : NwConfig.PARAM_NONE_INT;
		got_job_exp	= data.ContainsKey("gotJobExp") ? int.Parse(data["gotJobExp"].ToString())
													: NwConfig.PARAM_NONE_INT;
		got_guild_exp = data.ContainsKey("gotGuildExp") ? int.Parse(data["gotGuildExp"].ToString())
														: NwConfig.PARAM_NONE_INT;
		got_gold	= data.ContainsKey("gotGold") ? int.Parse(data["gotGold"].ToString())
												  : NwConfig.PARAM_NONE_INT;
		got_battle_point	= data.ContainsKey("gotBattlePoint") ? int.Parse(data["gotBattlePoint"].ToString())
																 : NwConfig.PARAM_NONE_INT;
		// animation is read unconditionally; data["animation"] must be a Hashtable with centerX
		// and centerY, or construction throws.
		animation = new NwSDataAnimation(data["animation"] as Hashtable);
		// Without a treasures key the field stays null, while an empty list yields a zero-length
		// array, unlike the list setters elsewhere that store null.
		if (data.ContainsKey ("treasures")) {
			ArrayList	treasureList	= data ["treasures"] as ArrayList;	
			int			max				= treasureList.Count;
			treasures = new NwSDataRaidActionTreasure[max];
			for (int i = 0; i < max; ++i) {
				treasures[i] = new NwSDataRaidActionTreasure(treasureList[i] as Hashtable);
			}
		}
	}
	public long id;
	public string nickname;
	public long	avatar_id;
	public int	level;
	public int	image_ver;
	public int pvp_exp;
	public string pvp_rank;
	public int got_exp;
	public int got_pvp_exp;
	public int win_count;
	public int lose_count;
	public int got_job_exp;
	public int got_guild_exp;
	public int got_gold;
	public int got_battle_point;
	public NwSDataAnimation animation;
	public NwSDataRaidActionTreasure[]	treasures;
}
