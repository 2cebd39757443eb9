/*
 * Holds one evolution material parsed from a decoded JSON table, and can copy itself into the
 * NwSDataMaterial shape used by the material list. Optional keys fall back to NwConfig's
 * missing-value constants or the enums' NOTHING values. id, name, count and ownCount are required.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------------------------
// 進化に使う素材の情報
// --------------------------------------------------------
public class NwDataMaterial
{
	public long id;					// 素材のID
	public string name;
	public string description;
	public int rarity;
	public int gold;
	public NwMaterialConfig.CategoryKind category;
	public NwWeaponConfig.ElementKind element;
	public int image_version;
	public int count;				// 必要数
	public int own_count;			// 所持数

	public NwDataMaterial(Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		name = data["name"].ToString();
		description = data.ContainsKey("description") ? data["description"].ToString() : NwConfig.PARAM_NONE_STR;
		rarity = data.ContainsKey("rarity") ? int.Parse(data["rarity"].ToString()) : NwConfig.PARAM_NONE_INT;
		gold = data.ContainsKey("gold") ? int.Parse(data["gold"].ToString()) : NwConfig.PARAM_NONE_INT;
		// An unknown category name maps to NOTHING through getCategoryKind, the same as a missing
		// key.
		category = data.ContainsKey("category") ? NwMaterialConfig.getCategoryKind(data["category"].ToString())
			: NwMaterialConfig.CategoryKind.NOTHING;
		element = data.ContainsKey("element") ? NwWeaponConfig.getElementKind(data["element"].ToString())
			: NwWeaponConfig.ElementKind.NOTHING;
		image_version = data.ContainsKey("imageVersion") ? int.Parse(data["imageVersion"].ToString())
			: AssetBundleManager.DEFAULT_IMAGE_VERSION;
		// Missing count or ownCount makes ToString throw, and non-integer text makes int.Parse
		// throw.
		count = int.Parse(data["count"].ToString());
		own_count = int.Parse(data["ownCount"].ToString());
	}

	/// <summary>
	/// 素材一覧と同じ形に変換する(素材詳細ウィンドウ用)
	/// </summary>
	public NwSDataMaterial convertMaterialData()
	{
		NwSDataMaterial data = new NwSDataMaterial();
		data.id = id;
		// Both id and material_id get this material's id; count, the required number, is not
		// copied.
		data.material_id = id;
		data.name = name;
		data.description = description;
		data.rarity = rarity;
		data.gold = gold;
		data.kind = category;
		data.element = element;
		data.own_count = own_count;
		data.image_version = image_version;
		return data;
	}
}
