/*
 * Parses the guild a user belongs to. id and name are required, and a missing level becomes
 * NwConfig.PARAM_NONE_INT.
 */
using System.Collections;

// ユーザーが所属するギルドの情報
public class NwSDataUserGuild {
	public long id;		// ギルドID
	public string name;		// ギルド名
	public int level;		// ギルドレベル
	
	public NwSDataUserGuild( Hashtable data ) {
		this.id = long.Parse( data[ "id" ].ToString() );
		this.name = data[ "name" ].ToString();
		this.level = ( data.ContainsKey( "level" ) )
			? int.Parse( data[ "level" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
	}
}
