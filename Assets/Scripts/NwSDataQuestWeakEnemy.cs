/// <summary>
/// 戦場の雑魚敵データ
/// </summary>
public class NwSDataQuestWeakEnemy {
	public long id;					// 白カードID
	public int image_version;		// 画像バージョン
	public string name;				// 名前

	/// <summary>
	/// The keys "id" and "name" are required. "imageVersion" falls back to
	/// AssetBundleManager.DEFAULT_IMAGE_VERSION.
	/// </summary>
	public NwSDataQuestWeakEnemy (System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		image_version = data.ContainsKey("imageVersion") ? int.Parse(data["imageVersion"].ToString()) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		name = data["name"].ToString();
	}
}
