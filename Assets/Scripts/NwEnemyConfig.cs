/*
 * Holds the static state of the battle in progress, and converts server names into battle result,
 * enemy, event and reward enums. Each lookup array is ordered like its enum, so a name's array
 * index is cast straight to the enum value. A name not in the array gives the enum's NONE.
 */
using UnityEngine;
using System;

public class NwEnemyConfig
{
	// 現在の戦闘
	public static BattleMode battle_mode = BattleMode.RAID;
	public static long cur_enemy_id = -1;
	public static long cur_pvp_id = -1;
	public static string from_status = NwConfig.PARAM_NONE_STR;
	public static bool from_webview = false;
	public static bool is_quest_boss = false;

	// ************************************************
	// 戦闘の種類
	// ************************************************
	public enum BattleMode
	{
		RAID = 0,			// レイド
		PVP,				// 対戦
		MANUAL,				// 手動(クエストボス)

		/// <summary>
		/// These aliases share values, FOLLOW_RAID with PVP and QuestBoss with MANUAL, so a switch
		/// cannot list both names of a pair as separate cases.
		/// </summary>
		FOLLOW_RAID = PVP,	// 相手がプレイヤー(other)の戦闘
		Raid = RAID,
		QuestBoss = MANUAL
	}

	// ************************************************
	// 戦闘結果
	// ************************************************
	public enum BattleResult
	{
		WIN = 0,
		LOSE,

		NONE,
		Win = WIN
	}

	private static string[] battle_result_string =
	{
		"Win",
		"Lose"
	};

	public static BattleResult getBattlResult( string kindName )
	{
		BattleResult result = BattleResult.NONE;
		int index = Array.IndexOf( battle_result_string, kindName );
		if ( index != -1 )
		{
			// "Lose" is at index 1 and becomes LOSE; matching is exact and case-sensitive, so
			// "lose" gives NONE.
			result = ( BattleResult )index;
		}
		return result;
	}

	// ************************************************
	// 敵の状態
	// ************************************************
	public enum EnemyStatus
	{
		CAN_BATTLE = 0,		// 戦闘可能
		BATTLE,				// 戦闘中
		DEAD,				// 討伐済み
		DESTROY,			// 撃破
		SEALED,				// 封印
		TIMEOUT,			// 時間切れ

		/// <summary>
		/// Because NONE equals CAN_BATTLE, getEnemyStatus returns CAN_BATTLE for an unknown name.
		/// </summary>
		NONE = CAN_BATTLE	// 一覧での「戦う」(戦闘可能：0)
	}

	private static string[] enemy_status_string =
	{
		"CanBattle",
		"Battle",
		"Dead",
		"Destroy",
		"Sealed",
		"Timeout"
	};

	public static EnemyStatus getEnemyStatus( string kindName )
	{
		EnemyStatus result = EnemyStatus.NONE;
		int index = Array.IndexOf( enemy_status_string, kindName );
		if ( index != -1 )
		{
			// "Timeout" is at index 5 and gives TIMEOUT.
			result = ( EnemyStatus )index;
		}
		return result;
	}

	// ************************************************
	// 敵の種類
	// ************************************************
	public enum EnemyType
	{
		Monument = 0,		// モニュメント

		NONE
	}

	private static string[] enemy_type_string =
	{
		"Monument"
	};

	public static EnemyType getEnemyType( string kindName )
	{
		EnemyType result = EnemyType.NONE;
		int index = Array.IndexOf( enemy_type_string, kindName );
		if ( index != -1 )
		{
			// Only "Monument" is known; every other name gives NONE (1).
			result = ( EnemyType )index;
		}
		return result;
	}

	// ************************************************
	// 戦闘後のイベント
	// ************************************************
	public enum EventStatus
	{
		EVOLVE = 0,			// 進化
		LEVELUP_SKILL,		// 術式レベルアップ
		PVP_LEVEL_UP,		// 対戦レベルアップ
		PVP_RANK_UP,		// 対戦ランクアップ

		NONE
	}

	private static string[] event_status_string =
	{
		"Evolve",
		"LevelupSkill",
		"PvpLevelUp",
		"PvpRankUp"
	};

	public static EventStatus getEventStatus( string kindName )
	{
		EventStatus result = EventStatus.NONE;
		int index = Array.IndexOf( event_status_string, kindName );
		if ( index != -1 )
		{
			// "PvpRankUp" is at index 3 and gives PVP_RANK_UP; unknown names give NONE (4).
			result = ( EventStatus )index;
		}
		return result;
	}

	// ************************************************
	// 報酬の理由
	// ************************************************
	public enum ReasonStatus
	{
		DESTROY = 0,		// 撃破
		FIRST,				// 発見
		MVP,				// MVP

		NONE
	}

	private static string[] reason_status_string =
	{
		"Destroy",
		"First",
		"Mvp"
	};

	public static ReasonStatus getReasonStatus( string kindName )
	{
		ReasonStatus result = ReasonStatus.NONE;
		int index = Array.IndexOf( reason_status_string, kindName );
		if ( index != -1 )
		{
			// "Mvp" is at index 2 and gives MVP; unknown names give NONE (3).
			result = ( ReasonStatus )index;
		}
		return result;
	}
}
