/*
 * Converts a server item kind name into ItemKind by its index in item_kind_string, whose order
 * must match the enum.
 */
using UnityEngine;
using System;

public class NwItemConfig
{
	// ************************************************
	// アイテムの種類
	// ************************************************
	public enum ItemKind
	{
		CARD = 0,			// カード
		AVATAR,				// アバター
		ITEM,				// アイテム
		WEAPON,				// 武器
		SUPPLY,				// 補給品
		EVOLUTION,			// 進化素材
		RAID_HELMET,		// 募集の兜
		TREASURE,			// 宝箱
		GIFT,				// プレゼント
		GREAT,				// 秘伝書
		SOUBI,				// 装備

		NONE
	}

	private static string[] item_kind_string =
	{
		"Card",
		"Avatar",
		"Item",
		"Weapon",
		"Supply",
		"Evolution",
		"RaidHelmet",
		"Treasure",
		"Gift",
		"Great",
		"Soubi"
	};

	public static ItemKind getItemKind( string kindName )
	{
		ItemKind result = ItemKind.NONE;
		int index = Array.IndexOf( item_kind_string, kindName );
		if ( index != -1 )
		{
			// "Weapon" is at index 3 and gives WEAPON; an unknown or differently cased name gives
			// NONE.
			result = ( ItemKind )index;
		}
		return result;
	}
}
