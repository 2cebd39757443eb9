/*
 * Parses a guild summary in which each key is optional; absent numbers are set to PARAM_NONE_INT
 * and an absent name to string.Empty rather than PARAM_NONE_STR.
 */
using System.Collections;

public class NwSDataGuild
{
	public NwSDataGuild(Hashtable data)
	{
		id = data.ContainsKey ("id") ? long.Parse (data ["id"].ToString ())
									 : NwConfig.PARAM_NONE_INT;
		name = data.ContainsKey ("name") ? data ["name"].ToString () : string.Empty;
		level = data.ContainsKey ("level") ? int.Parse (data ["level"].ToString ()) : NwConfig.PARAM_NONE_INT;
		max_member_count = data.ContainsKey ("maxMemberCount") ? int.Parse (data ["maxMemberCount"].ToString ())
															   : NwConfig.PARAM_NONE_INT;
		// member_count and max_member_count are parsed independently, and neither is checked
		// against the other.
		member_count = data.ContainsKey ("memberCount") ? int.Parse (data ["memberCount"].ToString ())
														: NwConfig.PARAM_NONE_INT;
	}
	public long id;
	public string name;
	public int level;
	public int max_member_count;
	public int member_count;
}
