/// <summary>
/// 討伐フロー演出UI用のユーザーデータ
/// </summary>
public class NwSDataRaidDataUser
{
	public long id;									// ユーザーID
	public string nickname;							// ユーザー名
	public long job_avatar_id;						// アイコンID
	public int level;								// ユーザーレベル
	public int rest_greet_count;					// フレンド挨拶UI回数
	public int max_life_point;						// 最大気力数
	public int rest_life_point;						// 残り気力数
	public int max_pvp_battle_cost;					// 最大対人戦費ゲージ
	public int pvp_battle_cost;						// 対人戦費ゲージ
	public int pvp_exp;								// ユーザーの経験値
	public string pvp_rank;							// 対人戦ランク
	public int possible_pvp_count;					// 対人戦可能回数(1日の上限回数 - 1日で対人戦を行った回数)
	public string equipment_set_rank;				// 装備枠合計ランク
	public string equipment_set_speed_rank;			// 装備速度合計ランク
	public int max_battle_cost;						// 最大戦費
	public int battle_cost;							// 戦費
	public int max_equipment_cost;					// 最大装備枠数
	public int total_damage;						// ジョブごとの対人戦の戦闘終了時ダメージリザルトUIのエントリーダメージ
	public int job_avatar_image_version;			// ジョブアバター画像バージョン
	public NwSDataRecoveryItem[] battle_cost_items;	// 回復アイテムリスト
	public NwSDataEquipmentDeckList[] equipments;	// 装備リスト
	public NwDataLastAttackData last_attack;					// 最後キル

	/// <summary>
	/// The keys "id", "jobAvatarId", "level", "restGreetCount", "maxLifePoint" and "totalDamage"
	/// are required and throw when missing. Every other key falls back to a sentinel, a default, or
	/// null.
	/// </summary>
	public NwSDataRaidDataUser(System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		// A missing nickname is filled from the shared UserData.nickname.
		nickname = data.ContainsKey("nickname") ? data["nickname"].ToString() : UserData.nickname;
		job_avatar_id = long.Parse(data["jobAvatarId"].ToString());
		level = int.Parse(data["level"].ToString());
		// The value is parsed and written to the shared UserData.rest_greet_count. Constructing
		// this object therefore changes that shared value as a side effect.
		UserData.rest_greet_count = int.Parse(data["restGreetCount"].ToString());
		max_life_point = int.Parse(data["maxLifePoint"].ToString());
		// Each optional number from here on defaults to NwConfig.PARAM_NONE_INT when its key is
		// absent.
		rest_life_point = data.ContainsKey("restLifePoint") ? int.Parse(data["restLifePoint"].ToString()) : NwConfig.PARAM_NONE_INT;
		max_pvp_battle_cost = data.ContainsKey("maxPvpBattleCost") ? int.Parse(data["maxPvpBattleCost"].ToString()) : NwConfig.PARAM_NONE_INT;
		pvp_battle_cost = data.ContainsKey("pvpBattleCost") ? int.Parse(data["pvpBattleCost"].ToString()) : NwConfig.PARAM_NONE_INT;
		pvp_exp = data.ContainsKey("pvpExp") ? int.Parse(data["pvpExp"].ToString()) : NwConfig.PARAM_NONE_INT;
		// The rank strings default to NwConfig.PARAM_NONE_STR rather than null.
		pvp_rank = data.ContainsKey("pvpRank") ? data["pvpRank"].ToString() : NwConfig.PARAM_NONE_STR;
		possible_pvp_count = data.ContainsKey("possiblePvpCount") ? int.Parse(data["possiblePvpCount"].ToString()) : NwConfig.PARAM_NONE_INT;
		equipment_set_rank = data.ContainsKey("equipmentSetRank") ? data["equipmentSetRank"].ToString() : NwConfig.PARAM_NONE_STR;
		equipment_set_speed_rank = data.ContainsKey("equipmentSetSpeedRank") ? data["equipmentSetSpeedRank"].ToString() : NwConfig.PARAM_NONE_STR;
		max_battle_cost = data.ContainsKey("maxBattleCost") ? int.Parse(data["maxBattleCost"].ToString()) : NwConfig.PARAM_NONE_INT;
		battle_cost = data.ContainsKey("battleCost") ? int.Parse(data["battleCost"].ToString()) : NwConfig.PARAM_NONE_INT;
		max_equipment_cost = data.ContainsKey("maxEquipmentCost") ? int.Parse(data["maxEquipmentCost"].ToString()) : NwConfig.PARAM_NONE_INT;
		// "totalDamage" is required even though the neighbouring values are optional.
		total_damage = int.Parse(data["totalDamage"].ToString());
		job_avatar_image_version = data.ContainsKey("jobAvatarImageVersion") ? int.Parse(data["jobAvatarImageVersion"].ToString()) : AssetBundleManager.DEFAULT_IMAGE_VERSION;

		// An absent key leaves battle_cost_items at its default null, because there is no else
		// branch. An empty list also sets it to null, so both cases look the same.
		if (data.ContainsKey("battleCostItems"))
		{
			System.Collections.ArrayList list = data["battleCostItems"] as System.Collections.ArrayList;
			int num = list.Count;
			if (num > 0)
			{
				battle_cost_items = new NwSDataRecoveryItem[num];
				for (int i = 0; i < num; i++)
				{
					battle_cost_items[i] = new NwSDataRecoveryItem(list[i] as System.Collections.Hashtable);
				}
			}
			else
			{
				battle_cost_items = null;
			}
		}

		// An absent key and an empty "equipments" list both leave equipments null. Otherwise the
		// entries keep list order.
		if (data.ContainsKey("equipments"))
		{
			System.Collections.ArrayList list2 = data["equipments"] as System.Collections.ArrayList;
			int num2 = list2.Count;
			if (num2 > 0)
			{
				equipments = new NwSDataEquipmentDeckList[num2];
				for (int j = 0; j < num2; j++)
				{
					equipments[j] = new NwSDataEquipmentDeckList(list2[j] as System.Collections.Hashtable);
				}
			}
			else
			{
				equipments = null;
			}
		}
		else
		{
			equipments = null;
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
	}
}
