/*
 * Parses what the current viewer may do in a guild: an optional nested NwSDataGuild and six
 * permission flags, each false when its key is absent. As a side effect, it also writes the
 * remaining greet count into the static UserData.
 */
using System.Collections;

public class NwSDataGuildViewer {

	public NwSDataGuildViewer(Hashtable data)
	{
		id = data.ContainsKey("id") ? long.Parse(data["id"].ToString()) : NwConfig.PARAM_NONE_INT;
		guild = data.ContainsKey("guild") ? new NwSDataGuild(data["guild"] as Hashtable) : null;
		// An absent permission key denies the action, since each flag defaults to false.
		purge_perm_flg = data.ContainsKey("purgePermissionFlag") ? bool.Parse(data["purgePermissionFlag"].ToString()) : false;
		grant_perm_flg = data.ContainsKey("grantRolePermissionFlag") ? bool.Parse(data["grantRolePermissionFlag"].ToString()) : false;
		employ_perm_flg = data.ContainsKey("employPermissionFlag") ? bool.Parse(data["employPermissionFlag"].ToString()) : false;
		edit_name_perm_flg = data.ContainsKey("editNamePermissionFlag") ? bool.Parse(data["editNamePermissionFlag"].ToString()) : false;
		edit_comment_perm_flg = data.ContainsKey("editCommentPermissionFlag") ? bool.Parse(data["editCommentPermissionFlag"].ToString()) : false;
		dissolve_perm_flg = data.ContainsKey("dissolvePermissionFlag") ? bool.Parse(data["dissolvePermissionFlag"].ToString()) : false;
		// Writes global state rather than a field; -1 is stored when restGreetCount is absent,
		// overwriting any earlier value.
		UserData.rest_greet_count = data.ContainsKey("restGreetCount") ? int.Parse(data["restGreetCount"].ToString()) : -1;

	}
	public	long		id;
	public	bool		purge_perm_flg;
	public	bool		grant_perm_flg;
	public	bool		employ_perm_flg;
	public	NwSDataGuild	guild;
	public	bool		edit_name_perm_flg;
	public	bool		edit_comment_perm_flg;
	public	bool		dissolve_perm_flg;
}
