/*
 * Parses one material entry of a recipe, carrying both a count and an owned count. materialId,
 * name, description, rarity, gold, count and countOwned are required. imageVersion, category and
 * element fall back to AssetBundleManager.DEFAULT_IMAGE_VERSION, CategoryKind.NOTHING and
 * ElementKind.NOTHING.
 */
using System.Collections;

//素材データ情報
public class NwSDataRecipeMaterial
{
	public long material_id;
	public int image_version;
	public string name;
	public string description;
	public int rarity;
	public int gold;
	public NwMaterialConfig.CategoryKind category;
	public NwWeaponConfig.ElementKind element;
	public int count;
	public int count_owned;

	public NwSDataRecipeMaterial( Hashtable data )
	{
		this.material_id = long.Parse( data["materialId"].ToString() );
		this.image_version = ( data.ContainsKey( "imageVersion" ) ) 
			? int.Parse( data["imageVersion"].ToString() )
			: AssetBundleManager.DEFAULT_IMAGE_VERSION;
		this.name = data["name"].ToString();
		this.description = data["description"].ToString();
		this.rarity = int.Parse( data["rarity"].ToString() );
		this.gold = int.Parse( data["gold"].ToString() );
		this.category = ( data.ContainsKey( "category" ) )
			? NwMaterialConfig.getCategoryKind( data["category"].ToString() )
			: NwMaterialConfig.CategoryKind.NOTHING;
		this.element = ( data.ContainsKey( "element" ) ) 
			? NwWeaponConfig.getElementKind( data["element"].ToString() )
			: NwWeaponConfig.ElementKind.NOTHING;
		this.count = int.Parse( data["count"].ToString() );
		this.count_owned = int.Parse( data["countOwned"].ToString() );
	}

}
