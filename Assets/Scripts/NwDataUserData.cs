/*
 * Converts a user table from a response into a flat profile object. Almost every key is optional:
 * a missing scalar gets a NwConfig "none" placeholder, a missing nested object gets null, and a
 * missing nickname falls back to the static UserData.nickname. Nested tables such as job,
 * equipment set, detail and guild go to their own constructors, and the recovery items become an
 * array.
 */
using UnityEngine;
using System.Collections;

// -------------------
// ユーザデータ
// -------------------
public class NwDataUserData
{
	/// <summary>
	/// When "id" is absent this holds NwConfig.PARAM_NONE_INT, so that value, not zero, marks a
	/// missing ID.
	/// </summary>
	public long id;						// プレイヤーID
	public string alias_id;				// エイリアスID
	/// <summary>
	/// When the response omits the nickname, the value already held in UserData.nickname is used,
	/// so this field can reflect local state rather than the response.
	/// </summary>
	public string nickname;				// ニックネーム
	public NwSDataJobInfo job;			// 職業情報
	public int level;					// プレイヤーのレベル
	public int composition_level;		// 錬成レベル
	public string award;				// 称号
	public bool tutorial_end_flag;		// チュートリアルまで終了しているか
	public bool invitation_flag;		// 招待権利
	public bool favorite_flag;			// お気に入りフラグ
	public string status_detail;		// 一言メッセージ
	public string pvp_rank;				// プレイヤー対戦のランク
	public NwSDataEquipmentDeckList default_user_equipment_deck;	// ユーザ装備設定
	public NwSDataUserDetail detail;	// 詳細情報
	public NwSDataQuestRecoveryItem[] recovery_items;	// フィールドで使用可能な回復アイテムの一覧
	public NwSDataUserGuild guild;			// ギルド情報

	/// <summary>
	/// Each present value is parsed from its ToString form, so a flag must read "true" or "false"
	/// in any case for bool.Parse and numbers must be plain integers; a present but malformed value
	/// throws instead of falling back to a placeholder.
	/// </summary>
	public NwDataUserData(Hashtable result)
	{
		// ユーザのID
		this.id = result.ContainsKey("id") ? long.Parse(result["id"].ToString()) : NwConfig.PARAM_NONE_INT;

		// エイリアスID
		this.alias_id = result.ContainsKey("aliasId") ? result["aliasId"].ToString() : NwConfig.PARAM_NONE_STR;

		// ニックネーム
		this.nickname = result.ContainsKey("nickname") ? result["nickname"].ToString() : UserData.nickname;
		
		// 職業情報
		this.job = result.ContainsKey("job") ? new NwSDataJobInfo(result["job"] as Hashtable) : null;

		// プレイヤーのレベル
		this.level = result.ContainsKey("level") ? int.Parse(result["level"].ToString()) : NwConfig.PARAM_NONE_INT;
		 
		// 錬成レベル
		this.composition_level = result.ContainsKey("compositionLevel") ? int.Parse(result["compositionLevel"].ToString()) : NwConfig.PARAM_NONE_INT;

		// 称号
		this.award = result.ContainsKey("award") ? result["award"].ToString() : NwConfig.PARAM_NONE_STR;
		
		// チュートリアルフラグ取得（一応存在チェックしておく）
		this.tutorial_end_flag = result.ContainsKey("tutorialEndFlag") ? bool.Parse(result["tutorialEndFlag"].ToString()) : NwConfig.PARAM_NONE_BOOL;
		
		// 招待権利の取得
		this.invitation_flag = result.ContainsKey("invitationFlag") ? bool.Parse(result["invitationFlag"].ToString()) : NwConfig.PARAM_NONE_BOOL;
		
		// お気に入りフラグ取得
		this.favorite_flag = result.ContainsKey("favoriteFlag") ? bool.Parse(result["favoriteFlag"].ToString()) : NwConfig.PARAM_NONE_BOOL;

		// 一言メッセージ
		this.status_detail = result.ContainsKey("statusDetail") ? result["statusDetail"].ToString() : NwConfig.PARAM_NONE_STR;

		// プレイヤー対戦のランク
		this.pvp_rank = result.ContainsKey("pvpRank") ? result["pvpRank"].ToString() : NwConfig.PARAM_NONE_STR;
		
		// ユーザ装備設定取得
		this.default_user_equipment_deck = result.ContainsKey("defaultUserEquipmentSet") ? new NwSDataEquipmentDeckList(result["defaultUserEquipmentSet"] as Hashtable) : null;

		// 詳細情報取得
		this.detail = result.ContainsKey ("detail") ? new NwSDataUserDetail(result["detail"] as Hashtable) : null;
		
		// 各回復アイテムを取得
		if (result.ContainsKey ("recoverStaminaItems")) {
			// An empty "recoverStaminaItems" list gives a zero-length array, while an absent key
			// gives null, so callers must handle both.
			ArrayList recoveryItems = result["recoverStaminaItems"] as ArrayList;
			int cnt = recoveryItems.Count;
			this.recovery_items = new NwSDataQuestRecoveryItem[cnt];
			for (int i = 0; i < cnt; ++i) {
				// Each element is cast with as, so an element that is not a table reaches the item
				// constructor as null.
				this.recovery_items[i] = new NwSDataQuestRecoveryItem(recoveryItems[i] as Hashtable);
			}
		} else {
			this.recovery_items = null;
		}

		// ギルド情報取得
		this.guild = result.ContainsKey ("guild") ? new NwSDataUserGuild(result["guild"] as Hashtable) : null;
	}
}
