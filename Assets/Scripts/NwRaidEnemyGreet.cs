/*
 * Command that sends a greeting message, encoded with setUTF8Param, to the raid enemy id in the
 * URL and parses the entry into NwDataRaidEnemyGreet.
 */
using UnityEngine;
using System.Collections;

public class NwRaidEnemyGreet : NwCmdBase
{
	NwDataRaidEnemyGreet _data = null;
	
	public NwRaidEnemyGreet() {
	}
	
	public void execCmd( long raidEnemyId, string msg ) {
		init();
		
		_data = null;
		setUrlParam( raidEnemyId.ToString() );
        setUTF8Param( "message", msg );
		exec();
	}
	
	protected override void makeData() {
		_data = new NwDataRaidEnemyGreet( _result["entry"] as Hashtable );
	}
	
	public NwDataRaidEnemyGreet getData() { return _data; }
}
