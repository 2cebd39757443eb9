/// <summary>
/// 戦場の脅威データ
/// </summary>
public class NwSDataQuestRaidEnemy {
	public long id;					// 戦場のID
	/// <summary>
	/// Parsed from "raidEnemyId" and kept separate from id.
	/// </summary>
	public long raid_enemy_id;
	public string name;				// 戦場名
	public NwEnemyConfig.EnemyType kind;
	public int image_version;		// 各アニメーションの画像バージョン

	public NwSDataAnimation animation;	// 各アニメーション画像IDパラメータ

	/// <summary>
	/// The keys "id", "raidEnemyId", "name", "kind" and "animation" are required. "imageVersion"
	/// falls back to AssetBundleManager.DEFAULT_IMAGE_VERSION.
	/// </summary>
	public NwSDataQuestRaidEnemy (System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		raid_enemy_id = long.Parse(data["raidEnemyId"].ToString());
		name = data["name"].ToString();
		// The raw "kind" string is mapped to the enum by NwEnemyConfig.getEnemyType.
		kind = NwEnemyConfig.getEnemyType(data["kind"].ToString());
		image_version = data.ContainsKey("imageVersion") ? int.Parse(data["imageVersion"].ToString()) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		animation = new NwSDataAnimation(data["animation"] as System.Collections.Hashtable);
	}
}
