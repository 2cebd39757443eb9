/*
 * Command that fetches a page of raid enemies. execCmd sends count and, unless it is -1, offset;
 * makeData first reads the viewer table for the receive-all flag and the raid and rescue timers,
 * then parses the entry list and the paging totals.
 */
using UnityEngine;
using System.Collections;

public class NwRaidEnemyList : NwCmdBase
{	
	NwDataRaidEnemyList[] _data = null;
	
	public int total_results;		// 応戦可能な敵の総数
	public int items_per_page;		// 1ページあたりのアイテム数
	public bool receive_all_tresuare_flag;		// [true:結果確認画面表示 false:遭遇画面表示]
	public int next_raid_second;		// 次の応戦時間まで残り何秒か
	public int next_rescue_second;		// 次の救援可能時間まで残り何秒か
	public bool is_raid_active;			// 応戦可能か [true:可能, false:応戦出来ない状態]
	public bool is_rescue_active;		// 救援可能か [true:可能, false:救援出来ない状態]
	
	private int default_count = 10;
	
	public NwRaidEnemyList() {
	}

    public void execCmd( int count = -1, int offset = -1 ) {
		init();
		
        // Only negative counts take the default of 10, so a count of 0 is sent as 0.
        if( count < 0 )
        {
            count = default_count;
        }

        setIntParam( "count", count );

        if( offset != -1 ) {
            setIntParam( "offset", offset );
        }
        _data = null;
		exec();
	}
	
	protected override void makeData() {
		
		setAllReceiveFlag( _result["viewer"] as Hashtable );
		
		ArrayList entrys = _result["entry"] as ArrayList;
		
		int count = entrys.Count;
		
		// An empty entry list leaves _data null, so getData returns null rather than an empty
		// array.
		if( count > 0 )
		{
			_data = new NwDataRaidEnemyList[count];
			
			for( int i = 0; i < count; i++ )
			{
				_data[i] = new NwDataRaidEnemyList( entrys[i] as Hashtable );
			}
		}
		else
		{
			_data =  null;
		}
		
		total_results = int.Parse( _result["totalResults"].ToString() );
		items_per_page = int.Parse( _result["itemsPerPage"].ToString() );
	}
	
	void setAllReceiveFlag( Hashtable data )
	{
		// receiveAllTreasureFlag is required in the viewer table; the two timer keys are optional.
		receive_all_tresuare_flag = bool.Parse( data["receiveAllTreasureFlag"].ToString() );
		next_raid_second = ( data.ContainsKey( "nextRaidSecond" ) ) ? int.Parse( data["nextRaidSecond"].ToString() ) : -1;
		next_rescue_second = ( data.ContainsKey( "nextRescueSecond" ) ) ? int.Parse( data["nextRescueSecond"].ToString() ) : -1;
		// A missing timer becomes -1, and -1 marks that activity as off: nextRaidSecond 30 gives
		// is_raid_active true, no key gives false, and a server value of -1 counts the same as no
		// key.
		is_raid_active = ( next_raid_second == -1 ) ? false : true;
		is_rescue_active = ( next_rescue_second == -1 ) ? false : true;
	}
	
	public NwDataRaidEnemyList[] getData() { return _data; }
}
