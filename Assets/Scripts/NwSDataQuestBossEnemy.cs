/// <summary>
/// 戦場の脅威データ
/// </summary>
public class NwSDataQuestBossEnemy {
	public long id;					// 戦場のID
	public string name;				// 戦場名
	public int image_version;		// 各アニメーションの画像バージョン

	public NwSDataAnimation animation;	// 各アニメーション画像IDパラメータ

	/// <summary>
	/// The keys "id", "name" and "animation" are required. Only "imageVersion" is optional; it
	/// falls back to AssetBundleManager.DEFAULT_IMAGE_VERSION.
	/// </summary>
	public NwSDataQuestBossEnemy (System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		name = data["name"].ToString();
		image_version = data.ContainsKey("imageVersion") ? int.Parse(data["imageVersion"].ToString()) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		// The animation object is always created here, so the field is never null once the
		// constructor completes.
		animation = new NwSDataAnimation(data["animation"] as System.Collections.Hashtable);
	}
}
