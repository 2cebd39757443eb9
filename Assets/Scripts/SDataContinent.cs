/*
 * Parses a continent and, through setAreaData, every area it contains, with one NwSDataArea per
 * entry in the areas list.
 */
using System.Collections;

public class NwSDataContinent
{
	/// <summary>
	///	continentの例
	/// hash["id"] = continent.Id;
	/// hash["name"] = continent.Name;
	/// hash["priority"] = continent.Priority;
	/// hash["openTime"] = continent.OpenTime;
	/// hash["closeTime"] = continent.CloseTime;
	/// hash["daysOfWeek"] = string.Join(",", areaConfig.DaysOfWeek);
	/// hash["defaultFlag"] = continent.DefaultFlag;
	/// hash["lastPlayedAreaId"] = continent.LastPlayedAreaId;
	/// hash["areas"] = continent.Areas.Select(area => CreateAreaHash(area, continent)).ToList();
	/// </summary>
	public NwSDataContinent(Hashtable data)
	{
		id		= long.Parse(data["id"].ToString());
		name	= data["name"].ToString();
		priority = int.Parse(data["priority"].ToString());
		open_time = data["openTime"].ToString();
		close_time = data["closeTime"].ToString();
		// Days of week arrive as one comma-joined string and are split into separate strings.
		days_of_week = data["daysOfWeek"].ToString().Split(',');
		default_flag	= bool.Parse(data["defaultFlag"].ToString());
		// lastPlayedAreaId is optional; NwConfig.PARAM_NONE_INT is stored when the key is absent.
		last_played_area_id = data.ContainsKey("lastPlayedAreaId") ? long.Parse(data["lastPlayedAreaId"].ToString())
																   : NwConfig.PARAM_NONE_INT;
		setAreaData(data["areas"] as ArrayList);
	}

	/// <summary>
	/// Replaces areas with a fresh array sized to the list; an empty list gives a zero-length
	/// array, not null, and a later call swaps in a new area set.
	/// </summary>
	public void setAreaData(ArrayList data)
	{
		int max = data.Count;
		areas = new NwSDataArea[max];
		for (int ii = 0; ii < max; ii++)
		{
			areas[ii] = new NwSDataArea(data[ii] as Hashtable);
		}
	}
	
	public long	id;
	public string name;
	public int	priority;
	public string open_time;
	public string close_time;
	public string[] days_of_week;
	public bool	default_flag;
	public long	last_played_area_id;
	public NwSDataArea[] areas;
}
