/*
 * Parses a skill log entry: text fields, pattern kinds decoded by NwSkillConfig.getSkillPatterns,
 * an optional list of integer weapon values, and optional life points from a nested result
 * hashtable.
 */
using System.Collections;

public class NwSDataLogSkill {
	public NwSDataLogSkill(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		name = data["name"].ToString();
		description = data["description"].ToString();
		pattern = NwSkillConfig.getSkillPatterns(data["pattern"].ToString());
		// weapons stays null both without the key and with an empty list; each element goes
		// through ToString and then int.Parse.
		if (data.ContainsKey("weapons"))
		{
			ArrayList wlist = data["weapons"] as ArrayList;
			int	max = wlist.Count;
			if (max > 0)
			{
				weapons = new int[max];
				for (int ii = 0; ii < max; ii++)
				{
					weapons[ii] = int.Parse(wlist[ii].ToString());
				}
			}
		}
		else
		{
			weapons = null;
		}
		// Without result, both life points keep the int default of 0; with result, a missing key
		// gives PARAM_NONE_INT.
		if (data.ContainsKey("result"))
		{
			Hashtable result = data["result"] as Hashtable;
			before_life_point = result.ContainsKey("beforeLifePoint") ? int.Parse(result["beforeLifePoint"].ToString())
																	  : NwConfig.PARAM_NONE_INT;
			after_life_point = result.ContainsKey("afterLifePoint") ? int.Parse(result["afterLifePoint"].ToString())
																	: NwConfig.PARAM_NONE_INT;
		}
	}
	public	long		id;
	public	string		name;
	public	string		description;
	public	NwSkillConfig.PatternKind[]	pattern;
	public	int[]		weapons;
	public	int			before_life_point;
	public	int			after_life_point;
}
