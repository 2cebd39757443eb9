/// <summary>
/// 戦場探索の回復アイテムデータ
/// </summary>
public class NwSDataQuestRecoveryItem
{
	public long id;						// 回復アイテムのID
	public int image_version;			// 画像バージョン
	public string name;					// 名称
	public string description;			// 説明
	public long user_supply_id;			// ユーザー回復アイテムID
	public int own_count;				// 所持数
	/// <summary>
	/// A null table returns early and leaves every field at the language default: 0 for the numbers
	/// and null for the strings. image_version is then 0, not DEFAULT_IMAGE_VERSION.
	/// </summary>
	public NwSDataQuestRecoveryItem(System.Collections.Hashtable data)
	{
		if (data == null)
		{
			return;
		}
		// For a non-null table, "id", "name", "description", "userSupplyId" and "ownCount" are
		// required.
		id			= long.Parse(data["id"].ToString());
		image_version	= data.ContainsKey("imageVersion") ? int.Parse(data["imageVersion"].ToString()) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		name		= data["name"].ToString();
		description	= data["description"].ToString();
		// Read from "userSupplyId", separate from the item's own id.
		user_supply_id		= long.Parse(data["userSupplyId"].ToString());
		own_count	= int.Parse(data["ownCount"].ToString());
	}
}
