/*
 * Parses one all-receive entry: its id as a long and each element of its treasure list into an
 * NwSDataRaidAllReceive, kept in list order.
 */
using UnityEngine;
using System.Collections;

public class NwDataRaidAllRecive
{
	public long id;
	public NwSDataRaidAllReceive[] treasures;
	
	public NwDataRaidAllRecive( Hashtable result )
	{
		id = long.Parse( result["id"].ToString() );
		
		ArrayList data = result["treasure"] as ArrayList;
		
		int count = data.Count;
		treasures = new NwSDataRaidAllReceive[count];
		
		for( int i = 0; i < count; ++i ) {
			treasures[i] = new NwSDataRaidAllReceive( data[i] as Hashtable );
		}
	}
}
