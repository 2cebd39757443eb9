/*
 * Parses a job skill's id, name and description, all of them required keys.
 */
using System.Collections;

public class NwSDataJobSkill {
	public NwSDataJobSkill(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		name = data["name"].ToString();
		description = data["description"].ToString();
	}
	public	long		id;
	public	string		name;
	public	string		description;
}
