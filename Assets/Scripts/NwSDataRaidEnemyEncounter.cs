/// <summary>
/// 襲撃が発生した時のデータ。
/// レイドの猛獣一覧のFORで処理する。
/// </summary>
public class NwSDataRaidEnemyEncounter
{
	public long id;					// 登場ユーザーのID
	public long job_avatar_id;		// 登場ユーザーのジョブアバターID
	public int image_version;		// ジョブアバター画像バージョン
	public string nickname;			// 登場ユーザーのニックネーム

	/// <summary>
	/// The keys "id", "jobAvatarId" and "nickname" are required. image_version is read from
	/// "jobAvatarImageVersion" and falls back to AssetBundleManager.DEFAULT_IMAGE_VERSION.
	/// </summary>
	public NwSDataRaidEnemyEncounter(System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		job_avatar_id = long.Parse(data["jobAvatarId"].ToString());
		image_version = data.ContainsKey("jobAvatarImageVersion") ? int.Parse(data["jobAvatarImageVersion"].ToString()) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		nickname = data["nickname"].ToString();
	}
}
