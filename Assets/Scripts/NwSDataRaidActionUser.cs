/// <summary>
/// 討伐戦時ユーザーデータ
/// </summary>
public class NwSDataRaidActionUser
{
	public long id;												// ユーザーID
	public string nickname;										// ユーザーニックネーム
	public int level;											// ユーザーレベル
	public long job_avatar_id;									// 顔アイコンのマスタID
	public int job_avatar_image_version;						// 顔アイコン画像バージョン
	public int rest_life_point;									// 残り気力数
	public int max_life_point;									// 最大気力数
	public int got_job_exp;										// 入手ジョブ経験値
	public int got_guild_exp;									// 入手ギルド経験値
	public int got_gold;										// 入手ゴールド数
	public int got_battle_point;								// 入手貢献度
	public NwSDataRaidActionTreasure[] treasures;				// 討伐の報酬
	public NwDataWeaponData[] weapons;							// 武器データ
	public NwSDataAnimation animation;							// 各アニメーション画像IDパラメータ
	public NwDataLastAttackData last_attack;					// 最後キル
	public int got_exp;											// 入手経験値
	public int got_pvp_exp;										// 入手対人戦経験値
	public int win_count;										// 勝利数
	public int lose_count;										// 敗北数

	/// <summary>
	/// The keys "id", "jobAvatarId", "restLifePoint" and "maxLifePoint" are required and throw when
	/// missing. Every other value falls back independently, so any subset of the reward and PvP
	/// keys may be present.
	/// </summary>
	public NwSDataRaidActionUser(System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		// A missing nickname is filled from the shared UserData.nickname.
		nickname = data.ContainsKey("nickname") ? data["nickname"].ToString() : UserData.nickname;
		// Unlike the other user data classes, level is optional here and defaults to
		// NwConfig.PARAM_NONE_INT.
		level = data.ContainsKey("level") ? int.Parse(data["level"].ToString()) : NwConfig.PARAM_NONE_INT;
		job_avatar_id = long.Parse(data["jobAvatarId"].ToString());
		job_avatar_image_version = data.ContainsKey("jobAvatarImageVersion") ? int.Parse(data["jobAvatarImageVersion"].ToString()) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		rest_life_point = int.Parse(data["restLifePoint"].ToString());
		max_life_point = int.Parse(data["maxLifePoint"].ToString());
		// Each reward amount defaults to NwConfig.PARAM_NONE_INT on its own. For example, a table
		// with only "gotGold": 300 gives got_gold 300, and the other got_* fields hold the
		// sentinel.
		got_job_exp = data.ContainsKey("gotJobExp") ? int.Parse(data["gotJobExp"].ToString()) : NwConfig.PARAM_NONE_INT;
		got_guild_exp = data.ContainsKey("gotGuildExp") ? int.Parse(data["gotGuildExp"].ToString()) : NwConfig.PARAM_NONE_INT;
		got_gold = data.ContainsKey("gotGold") ? int.Parse(data["gotGold"].ToString()) : NwConfig.PARAM_NONE_INT;
		got_battle_point = data.ContainsKey("gotBattlePoint") ? int.Parse(data["gotBattlePoint"].ToString()) : NwConfig.PARAM_NONE_INT;
		// animation stays null when the key is absent.
		animation = data.ContainsKey ("animation") ? new NwSDataAnimation (data ["animation"] as System.Collections.Hashtable) : null;

		// This block has no else branch, so an absent "treasures" key leaves the field at its
		// default null. An empty list gives a zero-length array rather than null.
		if (data.ContainsKey("treasures"))
		{
			System.Collections.ArrayList list = data["treasures"] as System.Collections.ArrayList;
			int num = list.Count;
			treasures = new NwSDataRaidActionTreasure[num];
			for (int i = 0; i < num; i++)
			{
				treasures[i] = new NwSDataRaidActionTreasure(list[i] as System.Collections.Hashtable);
			}
		}

		// An empty "weapons" list gives a zero-length array, while an absent key sets the field to
		// null. Callers must handle both cases.
		if (data.ContainsKey("weapons"))
		{
			System.Collections.ArrayList list2 = data["weapons"] as System.Collections.ArrayList;
			int num2 = list2.Count;
			weapons = new NwDataWeaponData[num2];
			for (int j = 0; j < num2; j++)
			{
				weapons[j] = new NwDataWeaponData(list2[j] as System.Collections.Hashtable);
			}
		}
		else
		{
			weapons = null;
		}
		// last_attack is read from the "finisher" key and is null when that key is absent.
		if (data.ContainsKey("finisher"))
		{
			last_attack = new NwDataLastAttackData(data["finisher"] as System.Collections.Hashtable);
		}
		else
		{
			last_attack = null;
		}

		// These four values are optional, each defaulting to NwConfig.PARAM_NONE_INT. The win and
		// lose counts come from the keys "pvpWinCount" and "pvpLoseCount".
		got_exp = data.ContainsKey("gotExp") ? int.Parse(data["gotExp"].ToString()) : NwConfig.PARAM_NONE_INT;
		got_pvp_exp = data.ContainsKey("gotPvpExp") ? int.Parse(data["gotPvpExp"].ToString()) : NwConfig.PARAM_NONE_INT;
		win_count = data.ContainsKey("pvpWinCount") ? int.Parse(data["pvpWinCount"].ToString()) : NwConfig.PARAM_NONE_INT;
		lose_count = data.ContainsKey("pvpLoseCount") ? int.Parse(data["pvpLoseCount"].ToString()) : NwConfig.PARAM_NONE_INT;
	}
}
