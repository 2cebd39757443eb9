/*
 * Parses one owned supply entry: its ids, texts, owned count, three timestamps kept as raw
 * strings, and an image version.
 */
using System.Collections;

//供給データ情報
public class NwSDataSupply
{
	public long id;
	public long supply_id;
	public string name;
	public string description;
	public int own_count;
	public string last_consumed_time;
		
	public string last_got_time;

	public string first_got_time;

    public int image_version;

	public NwSDataSupply( Hashtable data )
	{
		this.id = long.Parse( data["id"].ToString() );
		this.supply_id = long.Parse( data["supplyId"].ToString() );
		this.name = data["name"].ToString();
		this.description = data["description"].ToString();
		this.own_count = int.Parse( data["ownCount"].ToString() );
		// lastConsumedTime is the only optional timestamp and becomes NwConfig.PARAM_NONE_STR when
		// absent; lastGotTime and firstGotTime must be present.
		this.last_consumed_time = ( data.ContainsKey( "lastConsumedTime" ) ) 
			? data["lastConsumedTime"].ToString()
			: NwConfig.PARAM_NONE_STR;
		this.last_got_time = data["lastGotTime"].ToString();
		this.first_got_time = data["firstGotTime"].ToString();
        // Falls back to AssetBundleManager.DEFAULT_IMAGE_VERSION when the key is absent.
        this.image_version = ( data.ContainsKey( "imageVersion" ) ) 
            ? int.Parse( data["imageVersion"].ToString() )
            : AssetBundleManager.DEFAULT_IMAGE_VERSION;
    }

}
