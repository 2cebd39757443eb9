/*
 * Parses one friend entry of a log: id, avatar id, nickname, damage and total attack point are
 * required, and only the image version is optional.
 */
using System.Collections;

public class NwSDataLogFriend {
	public NwSDataLogFriend(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		job_avatar_id = long.Parse(data["jobAvatarId"].ToString());
		// A missing jobAvatarImageVersion falls back to AssetBundleManager.DEFAULT_IMAGE_VERSION.
		image_version = data.ContainsKey("jobAvatarImageVersion") ? int.Parse(data["jobAvatarImageVersion"].ToString()) 
															      : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		nickname = data["nickname"].ToString();
		damage = int.Parse(data["damage"].ToString());
		total_attack_point = int.Parse(data["totalAttackPoint"].ToString());	
	}
	public	long		id;
	public	long		job_avatar_id;
	public	int			image_version;
	public	string		nickname;
	public	int			damage;
	public	int			total_attack_point;
}
