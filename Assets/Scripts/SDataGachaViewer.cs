/*
 * Reads the viewer's id and, from a nested detail hashtable, the coin, gacha point and ticket
 * count.
 */
using System.Collections;

public class NwSDataGachaViewer {
	public NwSDataGachaViewer(Hashtable data)
	{
		id = data.ContainsKey ("id") ? long.Parse (data ["id"].ToString ())
									 : NwConfig.PARAM_NONE_INT;
		if (data.ContainsKey ("detail")) {
			Hashtable	detail = data["detail"] as Hashtable;
			coin		= int.Parse( detail["coin"].ToString() );
			gacha_point	= long.Parse( detail["gachaPoint"].ToString() );
			gacha_ticket_count = int.Parse( detail["gachaTicketCount"].ToString() );
		} else {
			coin		= NwConfig.PARAM_NONE_INT;
			gacha_point	= -1;
			gacha_ticket_count = NwConfig.PARAM_NONE_INT;
		}
	}
	public long		id;
	public int		coin;
	public long		gacha_point;
	public int		gacha_ticket_count;
}
