/*
 * Parses a material found as treasure. Unlike NwSDataRecipeMaterial, category, element and
 * imageVersion are all required here with no fallback, and there are no count fields.
 */
using System.Collections;

//素材情報
public class NwSDataTreasureMaterial
{
	public long id;
	public string name;
	public string description;
	public int rarity;
	public int gold;
	public NwMaterialConfig.CategoryKind category;
	public NwWeaponConfig.ElementKind element;
	public int image_version;

	public NwSDataTreasureMaterial( Hashtable data )
	{
		this.id = long.Parse( data["id"].ToString() );
		this.name = data["name"].ToString();
		this.description = data["description"].ToString();
		this.rarity = int.Parse( data["rarity"].ToString() );
		this.gold = int.Parse( data["gold"].ToString() );
		this.category = NwMaterialConfig.getCategoryKind( data["category"].ToString() );
		this.element = NwWeaponConfig.getElementKind( data["element"].ToString() );
		this.image_version = int.Parse( data["imageVersion"].ToString() );
	}

}
