/*
 * Extends the base enemy record with the owning user, the entrant count and the weapon list;
 * entrantsCount and weapons are read without checks and must be present.
 */
using UnityEngine;
using System.Collections;

public class NwDataRaidEnemyData : NwDataRaidEnemyBase
{
	public NwSDataRaidDataUser user;
	public NwSDataRaidEnemyWeapon[] weapons;
	public int entrants_count;
	
	public NwDataRaidEnemyData( Hashtable result ) : base( result )
	{
		user = new NwSDataRaidDataUser( result["user"] as Hashtable );
		entrants_count = int.Parse( result["entrantsCount"].ToString() );
		
		setWeaponData( result["weapons"] as ArrayList );
	}
	
	public void setWeaponData( ArrayList data ) {
		int count = data.Count;
		// An empty weapons list leaves weapons null instead of a zero-length array.
		if( count > 0 ) {
			weapons = new NwSDataRaidEnemyWeapon[count];
			for( int i = 0; i < count; ++i ) {
				weapons[i] = new NwSDataRaidEnemyWeapon( data[i] as Hashtable );
			}
		}
		else {
			weapons = null;
		}
	}
}
