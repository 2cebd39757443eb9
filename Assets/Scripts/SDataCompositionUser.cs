/*
 * Parses a user profile for composition; most keys are required, and a NwSDataUserDetail is
 * nested, built from the detail hashtable.
 */
using System.Collections;

public class NwSDataCompositionUser {
	public NwSDataCompositionUser(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		nickname = data["nickname"].ToString();
		level = int.Parse(data["level"].ToString());
		composition_level = int.Parse(data["compositionLevel"].ToString());
		// Both optional ids fall back to NwConfig.PARAM_NONE_INT when their keys are absent.
		job_avatar_id = data.ContainsKey ("jobAvatarId") ? long.Parse (data ["jobAvatarId"].ToString ())
														 : NwConfig.PARAM_NONE_INT;
		default_equipment_set_id = data.ContainsKey ("defaultEquipmentSetId")
			? long.Parse (data ["defaultEquipmentSetId"].ToString ())
				: NwConfig.PARAM_NONE_INT;
		game_started_time = data["gameStartedTime"].ToString();
		// detail must be a Hashtable; otherwise NwSDataUserDetail receives null.
		detail = new NwSDataUserDetail(data["detail"] as Hashtable);
	}
	public long id;
	public string nickname;
	public int level;
	public int composition_level;
	public long job_avatar_id;
	public long default_equipment_set_id;
	public string game_started_time;
	public NwSDataUserDetail detail;
}
