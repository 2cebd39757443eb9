/*
 * Parses one treasure entry with a required id, name, kind and quantity, and an optional image id,
 * image version and login count.
 */
using System.Collections;

public class NwSDataLoginTreasure {
	public NwSDataLoginTreasure(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		name = data["name"].ToString();
		kind = NwItemConfig.getItemKind( data["kind"].ToString() );
		quantity = int.Parse(data["quantity"].ToString());
		// Absent optional keys give PARAM_NONE_STR, DEFAULT_IMAGE_VERSION or PARAM_NONE_INT
		// respectively, while kind is mapped by NwItemConfig.getItemKind.
		image_id = data.ContainsKey("imageId") ? data["imageId"].ToString() : NwConfig.PARAM_NONE_STR;
		image_version = data.ContainsKey("imageVersion") ? int.Parse(data["imageVersion"].ToString())
													     : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		login_count = data.ContainsKey("loginCount") ? int.Parse(data["loginCount"].ToString()) : NwConfig.PARAM_NONE_INT;
	}
	
	public long id;
	public string name;
	public NwItemConfig.ItemKind kind;
	public int quantity;
	public string image_id;
	public int image_version;
	public int login_count;
}
