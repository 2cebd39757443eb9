/*
 * Command that fetches a page of a user raid enemy's log by the id in the URL, with count and
 * optional offset, and parses each entry plus the paging totals.
 */
using UnityEngine;
using System.Collections;

public class NwRaidEnemyLog : NwCmdBase
{
	NwDataRaidEnemyLog[] _data = null;
	
	public int total_results;
	public int items_per_page;
	
	int _default_count = 10;
	
	public NwRaidEnemyLog() {
	}
	
	public void execCmd( long userRaidEnemyId, int count = -1, int offset = -1 ) {
		init();
		
		setUrlParam( userRaidEnemyId.ToString() );
		
		// Zero and negative counts both fall back to 10 here; an offset of -1 leaves that
		// parameter out.
		if( count <= 0 )
		{
			count = _default_count;
		}
		
		setIntParam( "count", count );
		
		if( offset != -1 )
		{
			setIntParam( "offset", offset );
		}
		
		_data = null;
		exec();
	}
	
	protected override void makeData() {
		ArrayList entrys = _result["entry"] as ArrayList;
		
		int count = entrys.Count;
		
		// An empty entry list gives a zero-length array, not null.
		_data = new NwDataRaidEnemyLog[count];
		
		for( int i = 0; i < count; i++ )
		{
			_data[i] = new NwDataRaidEnemyLog( entrys[i] as Hashtable );
		}
		
		total_results = int.Parse( _result["totalResults"].ToString() );
		items_per_page = int.Parse( _result["itemsPerPage"].ToString() );
	}
	
	public NwDataRaidEnemyLog[] getData() { return _data; }
}
