/*
 * Parses a gacha entry in which every key is optional: missing ids and counts become
 * PARAM_NONE_INT, the name becomes PARAM_NONE_STR and the flags PARAM_NONE_BOOL, so a partial hash
 * still builds.
 */
using System.Collections;

public class NwSDataGacha
{
	public NwSDataGacha(Hashtable data)
	{
		id = data.ContainsKey ("id") ? long.Parse (data ["id"].ToString ())
									 : NwConfig.PARAM_NONE_INT;
		name = data.ContainsKey("name") ? data["name"].ToString() : NwConfig.PARAM_NONE_STR;
		premium_flag = data.ContainsKey("premiumFlag") ? bool.Parse(data["premiumFlag"].ToString())
													   : NwConfig.PARAM_NONE_BOOL;
		use_ticket_flag = data.ContainsKey("useTicketFlag") ? bool.Parse(data["useTicketFlag"].ToString())
															: NwConfig.PARAM_NONE_BOOL;
		// possibleDrawCount and cost are parsed as int; a value beyond the int range throws
		// OverflowException.
		possible_draw_count = data.ContainsKey("possibleDrawCount") ? int.Parse(data["possibleDrawCount"].ToString())
																	: NwConfig.PARAM_NONE_INT;
		cost = data.ContainsKey("cost") ? int.Parse(data["cost"].ToString()) : NwConfig.PARAM_NONE_INT;
	}
	public long id;
	public string name;
	public bool premium_flag;
	public bool use_ticket_flag;
	public int possible_draw_count;
	public int cost;
}
