/*
 * Holds one owned weapon's details parsed from a decoded JSON table, including its skill and
 * evolution targets. The parameterless constructor keeps the field initializers. The table
 * constructor fills every field, using the private getInt, getStr and getBool helpers to
 * substitute NwConfig's missing-value constants for absent keys. weaponId, name and rarity are
 * read directly and must be present.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// --------------------------------------------------------
// 所持武器の詳細情報
// --------------------------------------------------------
public class NwDataWeaponData
{
	// ユーザ武器データのID
	public long id = NwConfig.PARAM_NONE_INT;

	// 武器のID
	public int weapon_id = NwConfig.PARAM_NONE_INT;
	public int image_version = AssetBundleManager.DEFAULT_IMAGE_VERSION;

	// 名前・説明文・別名
	public string name = NwConfig.PARAM_NONE_STR;
	public string description = NwConfig.PARAM_NONE_STR;
	public string alias = NwConfig.PARAM_NONE_STR;

	// 種類
	public NwWeaponConfig.WeaponKind kind = NwWeaponConfig.WeaponKind.NONE;

	// レアリティ
	public int rarity;

	// レベル
	public int level;
	public int max_level;
	public int exp_percentage;		// 次のレベルまでの経験値(%)

	// 属性
	public NwWeaponConfig.ElementKind element = NwWeaponConfig.ElementKind.NOTHING;

	// 装備区分
	public NwWeaponConfig.WeaponEquipmentArea equipment_area = NwWeaponConfig.WeaponEquipmentArea.NONE;

	// 攻撃力・防御力・コスト
	public int attack_point;
	public int defense_point;
	public int equipment_cost;

	// クリティカル率・回避率(%)
	public int critical_rate;
	public int avoid_rate;

	// 重さ
	public int weight;
	public string weight_rank = NwConfig.PARAM_NONE_STR;

	// 格付けポイント
	public int grade_point;

	// 装備中・進化可能・敵の弱点
	public bool equipped_flag;
	public bool makeable_flag;
	public bool enemy_weak_point_flag;

	// 強化に必要なゴールド・売却価格
	public int enhancement_gold;
	public int gold;

	// 限界突破
	public int limitbreak_count;
	public int max_limitbreak_count;

	// 攻撃優先順(デッキ内)
	public int priority;

	// 術式
	public NwSDataSkill skill;

	// 進化先
	public List<NwDataEvolution> evolution = new List<NwDataEvolution>();

	/// <summary>
	/// Fields keep their initializers: ids -1, strings empty, enums NONE or NOTHING, an empty
	/// evolution list and a null skill. Numeric fields without initializers are 0 here, not the -1
	/// the table constructor gives for a missing key.
	/// </summary>
	public NwDataWeaponData()
	{
	}

	public NwDataWeaponData(Hashtable data)
	{
		// id is optional here (-1 when absent), while weaponId just below is required.
		this.id = data.ContainsKey("id") ? long.Parse(data["id"].ToString()) : NwConfig.PARAM_NONE_INT;
		this.weapon_id = int.Parse(data["weaponId"].ToString());
		this.image_version = data.ContainsKey("imageVersion") ? int.Parse(data["imageVersion"].ToString())
			: AssetBundleManager.DEFAULT_IMAGE_VERSION;

		this.name = data["name"].ToString();
		this.description = getStr(data, "description");
		this.alias = getStr(data, "alias");

		this.kind = data.ContainsKey("kind") ? NwWeaponConfig.getWeaponKind(data["kind"].ToString()) : NwWeaponConfig.WeaponKind.NONE;
		this.rarity = int.Parse(data["rarity"].ToString());

		// A missing numeric key becomes -1, so a level or gold of -1 means the server sent no
		// value, not a real amount.
		this.level = getInt(data, "level");
		this.max_level = getInt(data, "maxLevel");
		this.exp_percentage = getInt(data, "expPercentage");

		this.element = data.ContainsKey("element") ? NwWeaponConfig.getElementKind(data["element"].ToString())
			: NwWeaponConfig.ElementKind.NOTHING;
		this.equipment_area = data.ContainsKey("equipmentArea") ? NwWeaponConfig.getWeaponEquipmentArea(data["equipmentArea"].ToString())
			: NwWeaponConfig.WeaponEquipmentArea.NONE;

		this.attack_point = getInt(data, "attackPoint");
		this.defense_point = getInt(data, "defensePoint");
		this.equipment_cost = getInt(data, "equipmentCost");
		this.critical_rate = getInt(data, "criticalRate");
		this.avoid_rate = getInt(data, "avoidRate");
		this.weight = getInt(data, "weight");
		this.weight_rank = getStr(data, "weightRank");
		this.grade_point = getInt(data, "gradePoint");

		this.equipped_flag = getBool(data, "equippedFlag");
		this.makeable_flag = getBool(data, "makeableFlag");
		this.enemy_weak_point_flag = getBool(data, "enemyWeakPointFlag");

		this.enhancement_gold = getInt(data, "enhancementGold");
		this.gold = getInt(data, "gold");
		this.limitbreak_count = getInt(data, "limitbreakCount");
		this.max_limitbreak_count = getInt(data, "maxLimitbreakCount");
		this.priority = getInt(data, "priority");

		// skill is null unless the key holds a JSON object.
		this.skill = (data["skill"] as Hashtable != null) ? new NwSDataSkill(data["skill"] as Hashtable) : null;

		// Entries are appended to the list created by the field initializer, so a missing or
		// non-array evolution value leaves it empty.
		ArrayList evolutions = data["evolution"] as ArrayList;
		if (evolutions != null)
		{
			for (int i = 0; i < evolutions.Count; i++)
			{
				this.evolution.Add(new NwDataEvolution(evolutions[i] as Hashtable));
			}
		}
	}

	private static int getInt(Hashtable data, string key)
	{
		// int.Parse throws on non-integer text or on values outside int range, such as a decimal
		// number.
		return data.ContainsKey(key) ? int.Parse(data[key].ToString()) : NwConfig.PARAM_NONE_INT;
	}

	private static string getStr(Hashtable data, string key)
	{
		return data.ContainsKey(key) ? data[key].ToString() : NwConfig.PARAM_NONE_STR;
	}

	private static bool getBool(Hashtable data, string key)
	{
		// bool.Parse accepts "true" or "false" in any case and throws on anything else, such as 1.
		return data.ContainsKey(key) ? bool.Parse(data[key].ToString()) : NwConfig.PARAM_NONE_BOOL;
	}
}
