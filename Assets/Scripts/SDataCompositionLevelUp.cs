/*
 * Parses a level change as the required integers before and after.
 */
using System.Collections;

public class NwSDataCompositionLevelUp {

	public NwSDataCompositionLevelUp(Hashtable data)
	{
		before = int.Parse(data["before"].ToString());
		after = int.Parse(data["after"].ToString());
	}
	public int before;
	public int after;
}
