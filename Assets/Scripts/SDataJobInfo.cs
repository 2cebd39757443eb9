/*
 * Parses a job with its required text and experience fields, plus optional nested avatar and skill
 * records.
 */
using System.Collections;

public class NwSDataJobInfo {
	
	public NwSDataJobInfo(Hashtable result)
	{
		id = long.Parse(result["id"].ToString());
		name = result["name"].ToString();
		description = result["description"].ToString();
		exp = int.Parse(result["exp"].ToString());
		// remainingExp is taken as sent and is not derived from exp.
		remaining_exp = int.Parse(result["remainingExp"].ToString());
		already_obtained_flag = bool.Parse(result["alreadyObtainedFlag"].ToString());
		// A missing jobImageVersion falls back to AssetBundleManager.DEFAULT_IMAGE_VERSION.
		job_image_version = result.ContainsKey("jobImageVersion") ? int.Parse(result["jobImageVersion"].ToString())
																  : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		// avatar and skill stay null when their keys are absent, so callers must test them before
		// use.
		if (result.ContainsKey("avatar"))
		{
			avatar = new NwSDataAvatar(result["avatar"] as Hashtable);
		}
		if (result.ContainsKey("skill"))
		{
			skill = new NwSDataJobSkill(result["skill"] as Hashtable);
		}
	}
	public	long			id;
	public	string		name;
	public	string		description;
	public	int			exp;
	public	int			remaining_exp;
	public	bool			already_obtained_flag;
	public	int 			job_image_version;
	public	NwSDataAvatar	avatar;
	public	NwSDataJobSkill	skill;
}
