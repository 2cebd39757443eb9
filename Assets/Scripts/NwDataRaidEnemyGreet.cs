/*
 * Holds the result of a greeting: three counts parsed from required keys and the list of greeted
 * users.
 */
using System.Collections;

/// <summary>
/// あいさつ挨拶時の報酬
/// </summary>
public class NwDataRaidEnemyGreet
{
	public int target_count;
	public int added_gacha_point;
	public int got_gacha_point;
	public NwSDataUser[] greeted_users;
	
	public NwDataRaidEnemyGreet( Hashtable result )
	{
		target_count = int.Parse( result["targetCount"].ToString() );
		added_gacha_point = int.Parse( result["addedGachaPoint"].ToString() );
		got_gacha_point = int.Parse( result["gotGachaPoint"].ToString() );
		setGreetedUserData( result["greetedUsers"] as ArrayList );
	}
	
	private void setGreetedUserData( ArrayList data )
	{
		int count = data.Count;
		// No greeted users gives a null array rather than an empty one; otherwise each entry
		// becomes an NwSDataUser in list order.
		if( count > 0 ) {
			greeted_users = new NwSDataUser[ count ];
			for( int i = 0; i < count; ++i ) {
				greeted_users[ i ] = new NwSDataUser( data[ i ] as Hashtable );
			}
		}
		else {
			greeted_users = null;
		}
	}
}
