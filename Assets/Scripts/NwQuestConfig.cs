/*
 * Holds the current quest state, and converts server names for quest events, map square icons and
 * action results into enums by their index in ordered string arrays.
 */
using UnityEngine;
using System;

public class NwQuestConfig
{
	// 現在のクエスト
	public static long cur_quest_id = -1;
	public static bool is_area_select = false;

	// ************************************************
	// クエストのイベントの種類
	// ************************************************
	public enum EventKind
	{
		ENEMY = 0,			// 敵
		QUEST_ENEMY,		// クエストボス
		RAID_BOSS,			// レイドボス
		TREASURE,			// 宝箱
		GET_MATERIAL,		// 素材
		GOLD,				// ゴールド
		STAMINA,			// スタミナ
		BATTLE_COST,		// バトルコスト
		FEVER,				// フィーバー

		NONE
	}

	private static string[] event_kind_string =
	{
		"Enemy",
		"QuestEnemy",
		"RaidBoss",
		"Treasure",
		"GetMaterial",
		"Gold",
		"Stamina",
		"BattleCost",
		"Fever"
	};

	public static EventKind getEventKind( string kindName )
	{
		EventKind result = EventKind.NONE;
		int index = Array.IndexOf( event_kind_string, kindName );
		if ( index != -1 )
		{
			// "Gold" is at index 5 and gives GOLD; unknown names give NONE.
			result = ( EventKind )index;
		}
		return result;
	}

	// ************************************************
	// マップのマスのアイコン
	// ************************************************
	public enum IconKind
	{
		BOSSBATTLE = 0,		// ボス戦
		MATERIAL,			// 素材

		NULL
	}

	private static string[] icon_kind_string =
	{
		"Bossbattle",
		"Material"
	};

	public static IconKind getIconKind( string kindName )
	{
		// Unknown icon names give NULL, this enum's no-match value.
		IconKind result = IconKind.NULL;
		int index = Array.IndexOf( icon_kind_string, kindName );
		if ( index != -1 )
		{
			result = ( IconKind )index;
		}
		return result;
	}

	// ************************************************
	// 行動の結果
	// ************************************************
	public enum ResultKind
	{
		GOOD = 0,
		BAD
	}

	private static string[] result_kind_string =
	{
		"Good",
		"Bad"
	};

	public static ResultKind getResultKind( string kindName )
	{
		// Unlike the other lookups there is no no-match value, so an unknown name returns GOOD.
		ResultKind result = ResultKind.GOOD;
		int index = Array.IndexOf( result_kind_string, kindName );
		if ( index != -1 )
		{
			result = ( ResultKind )index;
		}
		return result;
	}
}
