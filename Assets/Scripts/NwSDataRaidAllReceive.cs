/// <summary>
/// レイドまとめ受け取りデータ
/// </summary>
public class NwSDataRaidAllReceive
{
	public long id;						// ID
	public string name;					// 名前
	public NwItemConfig.ItemKind kind;	// 種類
	public int  count;					// 個数
	/// <summary>
	/// Kept as the raw string, whereas NwSDataRaidActionTreasure maps its reason to a ReasonStatus
	/// enum.
	/// </summary>
	public string reason_kind;			// 入手理由
	public string category;				// レアリティ
	public int image_version;			// 画像バージョン

	/// <summary>
	/// Every key is required except "category", which falls back to NwConfig.PARAM_NONE_STR.
	/// "imageVersion" has no default here.
	/// </summary>
	public NwSDataRaidAllReceive(System.Collections.Hashtable result)
	{
		id = long.Parse(result["id"].ToString());
		name = result["name"].ToString();
		// The "kind" string is mapped to an item kind by NwItemConfig.getItemKind.
		kind = NwItemConfig.getItemKind(result["kind"].ToString());
		count = int.Parse(result["count"].ToString());
		reason_kind = result["reasonKind"].ToString();
		category = result.ContainsKey("category") ? result["category"].ToString() : NwConfig.PARAM_NONE_STR;
		image_version = int.Parse(result["imageVersion"].ToString());

	}
}
