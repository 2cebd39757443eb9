/// <summary>
/// 戦場探索演出のユーザー情報データ
/// </summary>
public class NwSDataQuestBossDataUser
{
	public long id;											// ID
	public string nickname;									// ニックネーム
	public long job_avatar_id;								// マスターアバターID
	public int level;										// レベル
	public int max_life_point;								// 最大リフレッシュ回数
	public int max_equipment_cost;							// 最大装備枠数
	public int job_avatar_image_version;					// ジョブアバター画像バージョン
	public NwSDataEquipmentDeckList[] equipments;			// 装備配列

	/// <summary>
	/// The keys "id", "jobAvatarId", "level" and "maxLifePoint" are required and throw when
	/// missing. The other keys fall back to defaults.
	/// </summary>
	public NwSDataQuestBossDataUser(System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		// A missing nickname is filled from the shared UserData.nickname, so the field is never
		// left null for lack of the key.
		nickname = data.ContainsKey("nickname") ? data["nickname"].ToString() : UserData.nickname;
		job_avatar_id = long.Parse(data["jobAvatarId"].ToString());
		level = int.Parse(data["level"].ToString());
		max_life_point = int.Parse(data["maxLifePoint"].ToString());
		// If "maxEquipmentCost" is absent, the field is set to NwConfig.PARAM_NONE_INT.
		max_equipment_cost = data.ContainsKey("maxEquipmentCost") ? int.Parse(data["maxEquipmentCost"].ToString()) : NwConfig.PARAM_NONE_INT;
		// If "jobAvatarImageVersion" is absent, the field is set to
		// AssetBundleManager.DEFAULT_IMAGE_VERSION.
		job_avatar_image_version = data.ContainsKey("jobAvatarImageVersion") ? int.Parse(data["jobAvatarImageVersion"].ToString()) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		// An absent key and an empty list both leave equipments null. Otherwise there is one
		// deck-list entry per element, in list order.
		if (data.ContainsKey("equipments"))
		{
			System.Collections.ArrayList list = data["equipments"] as System.Collections.ArrayList;
			int num = list.Count;
			if (num > 0)
			{
				equipments = new NwSDataEquipmentDeckList[num];
				for (int i = 0; i < num; i++)
				{
					equipments[i] = new NwSDataEquipmentDeckList(list[i] as System.Collections.Hashtable);
				}
			}
			else
			{
				equipments = null;
			}
		}
		else
		{
			equipments = null;
		}
	}
}
