/*
 * Enemy list item: the base enemy fields plus the nested encounter table parsed into
 * NwSDataRaidEnemyEncounter.
 */
using UnityEngine;
using System.Collections;

public class NwDataRaidEnemyList : NwDataRaidEnemyBase
{
	public NwSDataRaidEnemyEncounter encounter;
	
	public NwDataRaidEnemyList( Hashtable result ) : base( result )
	{
		encounter = new NwSDataRaidEnemyEncounter( result["encounter"] as Hashtable );
	}
}
