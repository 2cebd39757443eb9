/*
 * Parses a weapon slot with a priority, ids, image version and level, all required except rarity.
 */
using UnityEngine;
using System.Collections;

public class NwSDataMypageWeapon
{
	public NwSDataMypageWeapon(Hashtable data)
	{
		priority = int.Parse(data["priority"].ToString());
		id = long.Parse(data["id"].ToString());
		weapon_id = long.Parse(data["weaponId"].ToString());
		image_version = int.Parse(data["imageVersion"].ToString());
		// A missing rarity becomes NwConfig.PARAM_NONE_INT.
		rarity = data.ContainsKey("rarity") ? int.Parse(data["rarity"].ToString())
											: NwConfig.PARAM_NONE_INT;
		level = int.Parse(data["level"].ToString());
	}
	public int 	priority;
	public	long	id;
	public	long	weapon_id;
	public	int		image_version;
	public	int		rarity;
	public	int		level;
}
