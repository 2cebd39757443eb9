/*
 * Parses one received treasure with a required id, name, kind and quantity; kind goes through
 * NwItemConfig.getItemKind, and an optional category goes through
 * NwMaterialConfig.getCategoryKind.
 */
using System.Collections;

public class NwSDataLoginReceivedTreasure {
	public NwSDataLoginReceivedTreasure(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		name = data["name"].ToString();
		kind = NwItemConfig.getItemKind( data["kind"].ToString() );
		quantity = int.Parse(data["quantity"].ToString());
		// No category key gives CategoryKind.NOTHING, and no imageVersion key gives
		// AssetBundleManager.DEFAULT_IMAGE_VERSION.
		category = data.ContainsKey("category") ? NwMaterialConfig.getCategoryKind(data["category"].ToString())
											    : NwMaterialConfig.CategoryKind.NOTHING;
		image_version = data.ContainsKey("imageVersion") ? int.Parse(data["imageVersion"].ToString())
													     : AssetBundleManager.DEFAULT_IMAGE_VERSION;
	}
	public	long	id;
	public	string	name;
	public	NwItemConfig.ItemKind	kind;
	public	int		quantity;
	public	NwMaterialConfig.CategoryKind category;
	public	int		image_version;
}
