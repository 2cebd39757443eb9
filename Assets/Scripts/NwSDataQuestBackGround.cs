/// <summary>
/// 戦場探索の演出データ
/// </summary>
public class NwSDataQuestBackGround
{
	public long id;				// 戦場ID
	public int image_version;	// 各アニメーションの背景画像バージョン
	/// <summary>
	/// Both keys are required. Here "imageVersion" has no AssetBundleManager.DEFAULT_IMAGE_VERSION
	/// fallback, so a missing value throws.
	/// </summary>
	public NwSDataQuestBackGround(System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		image_version = int.Parse(data["imageVersion"].ToString());
	}
}
