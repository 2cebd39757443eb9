/*
 * Command that fetches one raid enemy's details by the id in the URL, via exec or execTutorial by
 * TutorialManager.isEnd(), and parses the entry into NwDataRaidEnemyData.
 */
using UnityEngine;
using System.Collections;

public class NwRaidEnemyData : NwCmdBase
{
	NwDataRaidEnemyData _data = null;
	
	public NwRaidEnemyData() {
	}
	
	public void execCmd(long raidEnemyId ) {
		init();
		
		_data = null;
		setUrlParam( raidEnemyId.ToString() );
        if( TutorialManager.isEnd() )
        {
    		exec();
        }
        else
        {
	        execTutorial();
        }
	}
	
	protected override void makeData() {
		_data = new NwDataRaidEnemyData( _result["entry"] as Hashtable );
	}
	
	public NwDataRaidEnemyData getData() { return _data; }
}
