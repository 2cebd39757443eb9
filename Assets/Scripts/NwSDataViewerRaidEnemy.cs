/*
 * Parses an evolved raid enemy's id, name, animation data and image version. Only imageVersion is
 * optional; animation is built from the required "animation" block.
 */
using System.Collections;

//進化後敵データ情報
public class NwSDataViewerRaidEnemy
{
	public long raid_enemy_id;
	public int image_version;
	public string name;
	public NwSDataAnimation animation;

	public NwSDataViewerRaidEnemy( Hashtable data )
	{
		this.raid_enemy_id = long.Parse( data["raidEnemyId"].ToString() );
		this.image_version = ( data.ContainsKey( "imageVersion" ) ) 
			? int.Parse( data["imageVersion"].ToString() )
			: AssetBundleManager.DEFAULT_IMAGE_VERSION;
		this.name = data["name"].ToString();
		this.animation = new NwSDataAnimation( data["animation"] as Hashtable );
	}

}//進化後敵データ情報
