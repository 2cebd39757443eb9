/// <summary>
/// 討伐の報酬データ
/// </summary>
public class NwSDataRaidActionTreasure
{
	public long id;									// 各アイテムのID
	public NwItemConfig.ItemKind kind;				// 種類
	public int image_version;						// 画像バージョン
	public string name;								// 名称
	public int count;								// 入手数
	public NwEnemyConfig.ReasonStatus reason_kind;	// 入手理由
	/// <summary>
	/// Null unless the source table has a "material" key.
	/// </summary>
	public NwSDataTreasureMaterial material;

	/// <summary>
	/// The keys "id", "kind", "name" and "count" are required. "imageVersion", "reasonKind" and
	/// "material" are optional and each has its own fallback.
	/// </summary>
	public NwSDataRaidActionTreasure(System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		// The "kind" string is mapped to an item kind by NwItemConfig.getItemKind.
		kind = NwItemConfig.getItemKind(data["kind"].ToString());
		image_version = data.ContainsKey("imageVersion") ? int.Parse(data["imageVersion"].ToString()) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		name = data["name"].ToString();
		count = int.Parse(data["count"].ToString());
		// An absent "reasonKind" becomes ReasonStatus.NONE. A present one is mapped by
		// NwEnemyConfig.getReasonStatus.
		reason_kind = data.ContainsKey("reasonKind") ? NwEnemyConfig.getReasonStatus(data["reasonKind"].ToString()) : NwEnemyConfig.ReasonStatus.NONE;

		// The material is built only when the key exists; otherwise the field is set to null
		// explicitly.
		if (data.ContainsKey("material"))
		{
			material = new NwSDataTreasureMaterial(data["material"] as System.Collections.Hashtable);
		}
		else
		{
			material = null;
		}
	}
}
