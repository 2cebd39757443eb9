/*
 * Turns one area hashtable from a server reply into a typed record: scalar fields are parsed
 * first, then any "subAreas" list is expanded into NwSDataSubArea objects. Keys read without a
 * ContainsKey check, such as id, continentId or daysOfWeek, must be present, because a missing
 * Hashtable key yields null and ToString then throws.
 */
using System.Collections;
using System;

/// <summary>
/// プレイヤーが踏破している大陸に含まれている区域をあらわすクラスです
/// </summary>
public class NwSDataArea
{
	/// <summary>
	///    hash["id"] = area.Id;
    ///    hash["name"] = continent != null ? area.NameWithContinent : area.Name;
    ///    hash["level"] = area.NecessaryLevel;
    ///    hash["element"] = NwWeaponConfig.ELEMENT_NAMES[area.ElementKind];
    ///    hash["x"] = area.X;
    ///   hash["y"] = area.Y;
    ///   hash["areaNameX"] = area.NameX;
    ///   hash["areaNameY"] = area.NameY;
    ///   hash["openTime"] = area.OpenTime;
    ///   hash["closeTime"] = area.CloseTime;
    ///   hash["daysOfWeek"] = string.Join(",", area.DaysOfWeek);
    ///   hash["newFlag"] = area.IsNew;
	/// </summary>
	public NwSDataArea(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		continent_id = long.Parse(data["continentId"].ToString());
		name		= data["name"].ToString();
		level		= int.Parse(data["level"].ToString());
		element = NwWeaponConfig.getElementKind(data["element"].ToString());
		x = int.Parse(data["x"].ToString());
		y = int.Parse(data["y"].ToString());
		// Name-label coordinates are optional; an absent key stores NwConfig.PARAM_NONE_INT
		// instead of throwing.
		area_name_x = data.ContainsKey("areaNameX") ? int.Parse(data["areaNameX"].ToString()) 
													: NwConfig.PARAM_NONE_INT;
		area_name_y = data.ContainsKey("areaNameY") ? int.Parse(data["areaNameY"].ToString()) 
													: NwConfig.PARAM_NONE_INT;
		open_time = data["openTime"].ToString();
		close_time	= data["closeTime"].ToString();
		// The comma-separated days become an array, e.g. "1,3,5" gives {"1","3","5"}, and an empty
		// string gives one empty element.
		days_of_week = data["daysOfWeek"].ToString().Split(',');
		new_flag	= bool.Parse(data["newFlag"].ToString());
		// sub_areas is null both when the key is absent and when the list is empty, so callers
		// should test for null, not for Length 0.
		if (data.ContainsKey("subAreas"))
		{
			ArrayList	subAreaList = data ["subAreas"] as ArrayList;
			int max = subAreaList.Count;
			if (max > 0)
			{
				sub_areas = new NwSDataSubArea[max];
				for (int ii = 0; ii < max; ii++)
				{
					sub_areas[ii] = new NwSDataSubArea(subAreaList[ii] as Hashtable);
				}
			}
			else
			{
				sub_areas = null;
			}
		}
		else
		{
			sub_areas = null;
		}
	}
	public long	id;
	public long	continent_id;
	public string name;
	public int level;
	public NwWeaponConfig.ElementKind element;
	public int x;
	public int y;
	public int area_name_x;
	public int area_name_y;
	public string open_time;
	public string close_time;
	public string[] days_of_week;
	public bool new_flag;
	public NwSDataSubArea[] sub_areas;
}
