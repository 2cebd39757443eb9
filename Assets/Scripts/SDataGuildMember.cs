/*
 * Parses a guild membership row with required ids and join time, an optional role, and a nested
 * NwDataUserData built from the user hashtable.
 */
using System.Collections;

public class NwSDataGuildMember
{
	public NwSDataGuildMember(Hashtable data)
	{
		id = long.Parse (data ["id"].ToString ());
		user_id = long.Parse (data ["userId"].ToString ());
		guild_id = long.Parse (data ["guildId"].ToString ());
		role = data.ContainsKey ("role") ? data ["role"].ToString () : NwConfig.PARAM_NONE_STR;
		joined_time = data ["joinedTime"].ToString ();
		user = new NwDataUserData (data ["user"] as Hashtable);
	}
	public	long		id;
	public	long		user_id;
	public	long		guild_id;
	public	string		role;
	public	string		joined_time;
	public	NwDataUserData	user;
}
