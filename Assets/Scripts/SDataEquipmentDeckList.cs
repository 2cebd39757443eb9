/*
 * Parses one saved equipment set: its flags, totals, grade, timestamps, a speed rank read from
 * either of two keys, and a weapons list expanded into NwDataWeaponData objects. The optional
 * flags default to false when absent, while the totals, grade, times and weapons list must be
 * present.
 */
using System.Collections;

public class NwSDataEquipmentDeckList
{
	/// <summary>
	///	equipmentSetの例
	/// hash["id"] = UserEquipmentSet.Id;
	/// hash["defaultFlag"] = UserEquipmentSet.DefaultFlag.If(x => x, null);
	/// hash["pvpDefenseFlag"] = UserEquipmentSet.PvpDefenseFlag.If(x => x, null);
	/// hash["totalAttackPoint"] = UserEquipmentSet.TotalAttackPoint;
	/// hash["totalDefensePoint"] = UserEquipmentSet.TotalDefensePoint;
	/// hash["totalEquipmentCost"] = UserEquipmentSet.TotalEquipmentCost;
	/// hash["grade"] = NwConfig.GRADE_NAMES[(int)UserEquipmentSet.Grade];
	/// hash["equipmentSetSpeedRank"] = UserEquipmentSet.EquipmentSetSpeedRank.Name;
	/// hash["usedTime"] = UserEquipmentSet.UsedTime;
	/// hash["changedTime"] = UserEquipmentSet.ChangedTime;
	/// hash["weapons"] = UserEquipmentSet.Weapons.Select(w => CreateWeaponHash(w)).ToList();
	/// </summary>
	public NwSDataEquipmentDeckList(Hashtable result)
	{
		id						= long.Parse(result["id"].ToString());
		default_flag			= result.ContainsKey("defaultFlag") ? bool.Parse(result["defaultFlag"].ToString())
																    : false;
		pvp_defense_flag		= result.ContainsKey("pvpDefenseFlag") ? bool.Parse(result["pvpDefenseFlag"].ToString())
																	: false;
		// The totals are required integers; a missing value makes ToString throw, and a
		// non-numeric one makes int.Parse throw.
		total_attack_point		= int.Parse(result["totalAttackPoint"].ToString());
		total_defense_point		= int.Parse(result["totalDefensePoint"].ToString());
		total_equipment_cost	= int.Parse(result["totalEquipmentCost"].ToString());
		grade					= result["grade"].ToString();
		used_time				= result["usedTime"].ToString();
		changed_time			= result["changedTime"].ToString();
		// speedRank wins when present; otherwise equipmentSetSpeedRank, the key named in the
		// summary above, is used, and with neither key the field gets PARAM_NONE_STR. For example,
		// a hash holding only equipmentSetSpeedRank "A" yields speed_rank "A".
		if (result.ContainsKey("speedRank"))
		{
			speed_rank = result.ContainsKey("speedRank") ? result["speedRank"].ToString()
														 : NwConfig.PARAM_NONE_STR;
		}
		else
		{
			speed_rank = result.ContainsKey("equipmentSetSpeedRank") ? result["equipmentSetSpeedRank"].ToString()
																 	 : NwConfig.PARAM_NONE_STR;
		}
		setWeaponData(result["weapons"] as ArrayList);
	}
	
	/// <summary>
	/// Private; fills weapons with one NwDataWeaponData per hashtable, or with null for an empty
	/// list, so callers test for null.
	/// </summary>
	private void setWeaponData(ArrayList list)
	{
		int	max = list.Count;
		if (max > 0)
		{
			weapons = new NwDataWeaponData[max];
			for (int ii = 0; ii < max; ii++)
			{
				weapons[ii] = new NwDataWeaponData(list[ii] as Hashtable);
			}
		}
		else
		{
			weapons = null;
		}
	}

	public long id;
	public bool default_flag;
	public bool pvp_defense_flag;
	public int total_attack_point;
	public int total_defense_point;
	public int total_equipment_cost;
	public string grade;
	public string speed_rank;
	public string used_time;
	public string changed_time;
	public NwDataWeaponData[] weapons;
}
