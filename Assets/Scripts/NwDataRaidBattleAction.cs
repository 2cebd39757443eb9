/*
 * Parses one raid battle action entry: id and status are parsed from their strings, and the user,
 * enemy and scripts sub-tables each go through a setter that replaces its field with a new NwS
 * object.
 */
using UnityEngine;
using System.Collections;

public class NwDataRaidBattleAction
{
	public long battle_id;
	public NwEnemyConfig.BattleResult status;
	
	public NwSDataRaidEvent events = null;
	public NwSDataRaidActionUser user = null;
	public NwSDataRaidEnemy enemy = null;
	public NwSDataRaidScript script = null;
	
	public NwDataRaidBattleAction( Hashtable result )
	{
		battle_id = long.Parse( result["id"].ToString() );
		status = NwEnemyConfig.getBattlResult( result["status"].ToString() );
        
		setUserData    ( result["user"] as Hashtable );
		setEnemyData   ( result["enemy"] as Hashtable );
		setScriptData  ( result["scripts"] as Hashtable );
	}	
    
    /// <summary>
    /// The constructor never calls this, so events stays null until a caller supplies the event
    /// list.
    /// </summary>
    public void setEventData( ArrayList data ) {
        events = new NwSDataRaidEvent( data );
    }
	
	public void setUserData( Hashtable data ) {
		user = new NwSDataRaidActionUser( data );
	}
	
	public void setEnemyData( Hashtable data ) {
		enemy = new NwSDataRaidEnemy( data );
	}
	
	public void setScriptData( Hashtable data ) {
		script = new NwSDataRaidScript( data );
	}
}
