/*
 * Parses the header data shown on status screens: user ID, level, job avatar and its image
 * version, detail, raid enemy counts, guild, recovery items and notices. Missing avatar fields
 * fall back to the job picked in the tutorial and the default image version. The greeting count is
 * written straight to the static UserData.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------------------------
// ヘッダで使用する総合データ
// --------------------------------------------------------
public class NwSDataViewerStatusHeader
{
	// ユーザID
	public long id;
	
	// プレイヤーランク
	public int level;
	
	// 職業アバターID
	public long job_avatar_id;
	public int job_avatar_image_version;
	
	// 詳細情報
	public NwSDataViewerDetail detail;
	
	// 回復アイテム
	public NwSDataQuestRecoveryItem[] recover_stamina_items;
	public int rest_greet_count;

	// レイド敵情報
	public NwSDataRaidCount raid_enemies;

	// ギルド情報
	public NwSDataGuild guild;
	
	// マイページで使用するお知らせ情報
	public NwSDataNotice[] notices;
	
	public NwSDataViewerStatusHeader (Hashtable data)
	{
		//
		// 総合データ通信の情報を取得する
		// 
		this.id = long.Parse(data["id"].ToString());
		this.level = int.Parse(data["level"].ToString());
		// Without "jobAvatarId" the ID held in TutorialManager.select_job_id is used instead.
		this.job_avatar_id = data.ContainsKey("jobAvatarId") ? long.Parse(data["jobAvatarId"].ToString()) : TutorialManager.select_job_id;
		this.job_avatar_image_version = data.ContainsKey("jobAvatarImageVersion") ? int.Parse(data["jobAvatarImageVersion"].ToString())
			: AssetBundleManager.DEFAULT_IMAGE_VERSION;
		// Writes shared state: every header parse overwrites the global greeting count, with
		// NwConfig.PARAM_NONE_INT when the key is absent.
		UserData.rest_greet_count = data.ContainsKey("restGreetCount") ? int.Parse(data["restGreetCount"].ToString()) : NwConfig.PARAM_NONE_INT;
		this.detail = new NwSDataViewerDetail(data["detail"] as Hashtable);
		
		// レイド敵情報
		this.raid_enemies = new NwSDataRaidCount(data["raidEnemies"] as Hashtable);
		
		// ギルド情報取得
		this.guild = data.ContainsKey ("guild") ? new NwSDataGuild(data["guild"] as Hashtable) : null;
		
		// 回復アイテム
		setRecoveryItemData(data["recoverStaminaItems"] as ArrayList);
		
		// 配置によってはnullが入っている箇所もあるので、存在チェック
		if (data.ContainsKey("notices")) {
			// マイページ上部に表示するお知らせ情報
			ArrayList array_notices = data["notices"] as ArrayList;
			// An empty notices list yields a zero-length array; a missing key yields null.
			int notices_cnt = array_notices.Count;
			this.notices = new NwSDataNotice[notices_cnt];
			for (int i = 0; i < notices_cnt; ++i) {
				this.notices[i] = new NwSDataNotice(array_notices[i] as Hashtable);
			}
		} else {
			this.notices = null;
		}
	}
	
	/// <summary>
	/// Replaces recover_stamina_items from a list; an empty list gives null rather than a
	/// zero-length array. The list must not be null because Count is read first, so the constructor
	/// requires the "recoverStaminaItems" key.
	/// </summary>
	public void setRecoveryItemData(ArrayList data)
	{
		// 回復アイテムを取得
		int cnt = data.Count;
		
		if (cnt > 0) {
			this.recover_stamina_items = new NwSDataQuestRecoveryItem[cnt];
			for(int i=0; i<cnt; ++i) {
				this.recover_stamina_items[i] = new NwSDataQuestRecoveryItem(data[i] as Hashtable);
			}
		}
		else {
			this.recover_stamina_items = null;
		}
	}
	
}
