/*
 * Holds one owned material record, built either empty through the parameterless constructor or
 * from a hashtable in which every key except lastConsumedTime is required.
 */
using System.Collections;

public class NwSDataMaterial {
	/// <summary>
	/// Leaves every field at its default: zero ids and counts, null strings, and the zero value of
	/// each enum.
	/// </summary>
	public NwSDataMaterial()
	{
	}
	public NwSDataMaterial(Hashtable data)
	{
		id = long.Parse (data ["id"].ToString ());
		material_id = long.Parse (data ["materialId"].ToString ());
		name = data ["name"].ToString ();
		description = data ["description"].ToString ();
		rarity = int.Parse(data ["rarity"].ToString ());
		gold = int.Parse (data ["gold"].ToString ());
		// category and element are mapped from strings to enums by NwMaterialConfig and
		// NwWeaponConfig.
		kind = NwMaterialConfig.getCategoryKind (data ["category"].ToString ());
		element = NwWeaponConfig.getElementKind(data["element"].ToString ());
		// A missing lastConsumedTime becomes string.Empty.
		last_consumed_time = data.ContainsKey ("lastConsumedTime") ? data ["lastConsumedTime"].ToString ()
																  : string.Empty;
		last_got_time = data ["lastGotTime"].ToString ();
		first_got_time = data ["firstGotTime"].ToString ();
		own_count = int.Parse (data ["ownCount"].ToString ());
		image_version = int.Parse (data ["imageVersion"].ToString ());
	}
	public long		id;
	public long		material_id;
	public string	name;
	public	string	description;
	public	int		rarity;
	public	int		gold;
	public	NwMaterialConfig.CategoryKind	kind;
	public	NwWeaponConfig.ElementKind	element;
	public string	last_consumed_time;
	public string	last_got_time;
	public string	first_got_time;
	public int		own_count;
	public int		image_version;
}
