/// <summary>
/// 戦場の結果データ
/// </summary>
public class NwSDataQuestValue 
{
	public int									damage;					// 討伐ダメージ
	public int									recovered;				// 回復回数
	public int									before;					// 変更前
	public int									after;					// 変更後
	public int									find_material_position;	// 抽選結果
	public int									fever_expiry_second;	// フィーバー時間
	public NwQuestConfig.ResultKind				result;					// 勝敗
	public NwSDataQuestWeakEnemy				enemy;					// 雑魚敵
	public NwSDataQuestWeapon[]					weapons;				// 入手武器配列
	public NwSDataQuestRecovery					stamina;				// 体力
	public NwSDataQuestRecovery					battle_cost;			// 戦費
	public NwSDataQuestGold						gold;					// ゴールド
	public NwSDataQuestHelper					helper;					// 助っ人
	public NwSDataQuestRaidEnemy				raid_enemy;				// 討伐敵
	public NwSDataQuestBossEnemy				quest_enemy;			// 戦場の脅威
	public NwSDataStampMaterial[]				stamp_materials;		// 入手スタンプ素材
	public NwSDataQuestTreasure[]				treasure_items;			// 宝箱アイテム配列
	public NwSDataJobInfo[]						avatars;				// ジョブ配列

	/// <summary>
	/// Every key is optional, so one object can hold any subset of a result. Missing numbers become
	/// NwConfig.PARAM_NONE_INT, a missing result becomes GOOD, and missing nested objects stay
	/// null. Array fields are left null when their key is absent or their list is empty.
	/// </summary>
	public NwSDataQuestValue(System.Collections.Hashtable data)
	{
		damage = data.ContainsKey("damage") ? int.Parse(data["damage"].ToString()) : NwConfig.PARAM_NONE_INT;
		recovered = data.ContainsKey("recovered") ? int.Parse(data["recovered"].ToString()) : NwConfig.PARAM_NONE_INT;
		before = data.ContainsKey("before") ? int.Parse(data["before"].ToString()) : NwConfig.PARAM_NONE_INT;
		after = data.ContainsKey("after") ? int.Parse(data["after"].ToString()) : NwConfig.PARAM_NONE_INT;
		find_material_position = data.ContainsKey("findMaterialPosition") ? int.Parse(data["findMaterialPosition"].ToString()) : NwConfig.PARAM_NONE_INT;
		fever_expiry_second = data.ContainsKey("feverExpirySecond") ? int.Parse(data["feverExpirySecond"].ToString()) : NwConfig.PARAM_NONE_INT;
		// An absent "result" counts as ResultKind.GOOD, not as an unknown value. A present value
		// is mapped by NwQuestConfig.getResultKind.
		result = data.ContainsKey("result") ? NwQuestConfig.getResultKind(data["result"].ToString()) : NwQuestConfig.ResultKind.GOOD;
		// Each nested object is created only when its key is present. If the value is not a
		// Hashtable, the "as" cast passes null on to that nested constructor.
		enemy = data.ContainsKey ("enemy") ? new NwSDataQuestWeakEnemy (data ["enemy"] as System.Collections.Hashtable) : null;
		// stamina and battle_cost share the NwSDataQuestRecovery shape and are read from "stamina"
		// and "battleCost".
		stamina = data.ContainsKey ("stamina") ? new NwSDataQuestRecovery(data ["stamina"] as System.Collections.Hashtable) : null;
		battle_cost = data.ContainsKey ("battleCost") ? new NwSDataQuestRecovery (data ["battleCost"] as System.Collections.Hashtable) : null;
		gold = data.ContainsKey ("gold") ? new NwSDataQuestGold (data ["gold"] as System.Collections.Hashtable) : null;
		helper = data.ContainsKey ("helper") ? new NwSDataQuestHelper (data ["helper"] as System.Collections.Hashtable) : null;
		raid_enemy = data.ContainsKey ("raidEnemy") ? new NwSDataQuestRaidEnemy (data ["raidEnemy"] as System.Collections.Hashtable) : null;
		quest_enemy = data.ContainsKey ("questEnemy") ? new NwSDataQuestBossEnemy (data ["questEnemy"] as System.Collections.Hashtable) : null;

		// The array fields are filled by the helpers below only when their key exists. Otherwise
		// they keep their default null, so absent and empty lists look the same to callers.
		if (data.ContainsKey("weapons")) {
			setWeaponData(data["weapons"] as System.Collections.ArrayList);
		}
		if (data.ContainsKey("treasureItems")) {
			setTreasureData(data["treasureItems"] as System.Collections.ArrayList);
		}
		if (data.ContainsKey("stampMaterials")) {
			setStampMaterialData(data["stampMaterials"] as System.Collections.ArrayList);
		}
		// The response key "getJobAvatar" fills the avatars field.
		if (data.ContainsKey("getJobAvatar")) {
			setAvatarData(data["getJobAvatar"] as System.Collections.ArrayList);
		}
	}
	
	/// <summary>
	/// Each of the four list helpers follows the same rule. A non-empty list becomes an array of
	/// the same length in list order, and an empty list sets the field to null. A value that is not
	/// an ArrayList becomes null and throws on Count.
	/// </summary>
	private void setWeaponData(System.Collections.ArrayList data) {
		int num = data.Count;
		if (num > 0) {
			weapons = new NwSDataQuestWeapon[num];
			for (int i = 0; i < num; i++) {
				weapons[i] = new NwSDataQuestWeapon(data[i] as System.Collections.Hashtable);
			}
		}
		else {
			weapons = null;
		}
	}
	/// <summary>
	/// Same pattern as setWeaponData, producing NwSDataStampMaterial entries from "stampMaterials".
	/// </summary>
	private void setStampMaterialData(System.Collections.ArrayList data) {
		int num = data.Count;
		if (num > 0) {
			stamp_materials = new NwSDataStampMaterial[num];
			for (int i = 0; i < num; i++) {
				stamp_materials[i] = new NwSDataStampMaterial(data[i] as System.Collections.Hashtable);
			}
		}
		else {
			stamp_materials = null;
		}
	}
	/// <summary>
	/// Same pattern, wrapping each element in NwSDataQuestTreasure. That constructor requires
	/// "before", "after" and "item" in every element.
	/// </summary>
	private void setTreasureData(System.Collections.ArrayList data) {
		int num = data.Count;
		if (num > 0) {
			treasure_items = new NwSDataQuestTreasure[num];
			for (int i = 0; i < num; i++) {
				treasure_items[i] = new NwSDataQuestTreasure(data[i] as System.Collections.Hashtable);
			}
		}
		else {
			treasure_items = null;
		}
	}
	/// <summary>
	/// Same pattern, producing NwSDataJobInfo entries from the "getJobAvatar" list.
	/// </summary>
	private void setAvatarData(System.Collections.ArrayList data) {
		int num = data.Count;
		if (num > 0) {
			avatars = new NwSDataJobInfo[num];
			for (int i = 0; i < num; i++) {
				avatars[i] = new NwSDataJobInfo(data[i] as System.Collections.Hashtable);
			}
		}
		else {
			avatars = null;
		}
	}
}
