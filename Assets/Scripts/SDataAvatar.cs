/*
 * Builds an avatar record from a hashtable in which only id and jobAvatarImageVersion are
 * required; every other key falls back to PARAM_NONE_STR, false or null when it is missing.
 */
using System.Collections;

public class NwSDataAvatar
{
	/// <summary>
	///	avatarの例
	/// hash["id"] = avatarId;
	/// hash["alreadyObtainedFlag"] = avatarConfig.AlreadyObtainedFlag;
	/// jobChangeFlagはアバター選択時に使用します
	/// hash["jobChangeFlag"] = avatarConfig.JobChangeFlag;
	/// hash["jobChangeCondition"] = avatarConfig.JobChangeCondition;
	/// hash["animation"] = avatarConfig.Animation;
	/// hash["description"] = avatarConfig.Description;
	/// hash["jobAvatarImageVersion"] = avatarConfig.JobAvatarVersion;
	/// </summary>

	public NwSDataAvatar(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		name = data.ContainsKey("name") ? data["name"].ToString() : NwConfig.PARAM_NONE_STR;
		description = data.ContainsKey("description") ? data["description"].ToString() : NwConfig.PARAM_NONE_STR;
		already_obtained_flag = data.ContainsKey("alreadyObtainedFlag") ? bool.Parse(data["alreadyObtainedFlag"].ToString()) : false;
		job_change_condition = data.ContainsKey("jobChangeCondition") ? data["jobChangeCondition"].ToString() : NwConfig.PARAM_NONE_STR;
		// Missing flags default to false, so an avatar without alreadyObtainedFlag reads as not
		// obtained.
		job_change_flag = data.ContainsKey("jobChangeFlag") ? bool.Parse(data["jobChangeFlag"].ToString()) : false;
		// Required even though its neighbours are optional; a missing key throws on ToString.
		job_avatar_image_version = int.Parse(data["jobAvatarImageVersion"].ToString());
		// animation stays null unless the key exists; when present, it must hold centerX and
		// centerY for NwSDataAnimation to parse.
		animation = data.ContainsKey("animation") ? new NwSDataAnimation(data["animation"] as Hashtable) : null;
	}
	public long id;
	public string name;
	public string description;
	public bool already_obtained_flag;
	public string job_change_condition;
	public bool job_change_flag;
	public int job_avatar_image_version;
	public NwSDataAnimation animation;
}
