/*
 * Turns skill, pattern, status and element names from data into enum values by looking each name
 * up in a parallel string table and casting the found index. Each table's order must therefore
 * match its enum's numeric values. The plural helpers split a comma list and parse each piece with
 * the single-name lookup. convertPatternToBadStatusKind and getElementUpKind then derive a
 * BufStatusKind from a parsed pattern or from a weapon element, and unmatched names fall back to
 * NONE.
 */
using UnityEngine;

using System;

public class NwSkillConfig
{
	// ************************************************
	// 技能の種類
	// ************************************************
	public enum SkillKind
	{
		/// <summary>
		/// Values must equal the position of each name in skill_kind_string, because getSkillKind
		/// casts the found index directly; "Random" at index 2 gives RANDOM.
		/// </summary>
		NONE = 0,
		PASSIVE = 1,	// パッシブスキル
		RANDOM,			// ランダムスキル
	}

	// ************************************************
	// 技能の種類
	// ************************************************
	private static string[] skill_kind_string =
	{
		"None",
		"Passive",
		"Random"
	};

	// ************************************************
	// 技能の動作
	// ************************************************
	public enum PatternKind
	{
		/// <summary>
		/// Values 0–33 equal positions in skill_pattern_string, so "OtherEnchantStun" at index 27
		/// parses to OTHER_ENCHANT_STUN. Indices 31–33 hold the Boss names and have no member, so
		/// they parse to unnamed values 31–33. Members from 34 on have no string, and
		/// getSkillPattern never returns them.
		/// </summary>
		NONE = 0,
		SELF_ATTACK_UP = 1,				// 攻撃力アップ

		SELF_DEFENSE_UP = 2,			// DEF上昇
		SELF_MAX_LIFE_UP = 3,			// 最大HP上昇
		SELF_CRITICAL_UP = 4,			// クリティカル率アップ
		SELF_AVOID_UP = 5,				// 回避率アップ
		SELF_PROTECT_POISON = 6,		// 毒状態にならない
		SELF_PROTECT_DARKNESS = 7,		// 暗闇状態にならない
		SELF_PROTECT_CONFUSION = 8,		// 混乱状態にならない
		SELF_PROTECT_STUN = 9,			// スタン状態にならない
		SELF_PROTECT_FIRE_UP = 10,		// 火属性の攻撃耐性アップ
		SELF_PROTECT_WATER_UP = 11,		// 水属性の攻撃耐性アップ
		SELF_PROTECT_AIR_UP = 12,		// 風属性の攻撃耐性アップ
		SELF_RECOVER_POISON = 13,		// 毒を回復
		SELF_RECOVER_DARKNESS = 14,		// 暗闇を回復
		SELF_RECOVER_CONFUSION = 15,	// 混乱を回復
		SELF_RECOVER_STUN = 16,			// スタンを回復
		SELF_RECOVER_FIRE_UP = 17,		// 火属性の攻撃耐性アップ
		SELF_RECOVER_WATER_UP = 18,		// 水属性の攻撃耐性アップ
		SELF_RECOVER_AIR_UP = 19,		// 風属性の攻撃耐性アップ

		PAIR_ATTACK_UP = 20,			// 攻撃力アップ
		PAIR_CRITICAL_UP = 21,			// クリティカル率アップ

		OTHER_ATTACK_DOWN = 22,			// 攻撃力ダウン
		OTHER_DEFENSE_DOWN = 23,		// DEFダウン
		OTHER_ENCHANT_POISON = 24,		// 毒状態にする
		OTHER_ENCHANT_DARKNESS = 25,	// 暗闇状態にする
		OTHER_ENCHANT_CONFUSION = 26,	// 混乱状態にする
		OTHER_ENCHANT_STUN = 27,		// スタン状態にする
		OTHER_ENCHANT_FIRE_UP = 28,		// 火属性の攻撃耐性アップ
		OTHER_ENCHANT_WATER_UP = 29,	// 水属性の攻撃耐性アップ
		OTHER_ENCHANT_AIR_UP = 30,		// 風属性の攻撃耐性アップ

		// 31〜33 は Boss系(文字列のみ)
		ATTACK_DOWN_TO_NEXT_ENEMY = 34,					// 次の敵の攻撃力ダウン
		ATTACK_DOWN_TO_ALL_ENEMIES,						// 敵全体の攻撃力ダウン
		ATTACK_DOWN_TO_NEXT_TWO_ATTACK,					// 次の2回の攻撃力ダウン
		ATTACK_DOWN_TO_ALL_ENEMIES_STACK,				// 敵全体の攻撃力ダウン(累積)
		ATTACK_DOWN_TO_ALL_ENEMIES_WITHOUT_RIOT,		// 敵全体の攻撃力ダウン(暴走以外)
		ATTACK_DOWN_TO_NEXT_ENEMY_STACK,				// 次の敵の攻撃力ダウン(累積)
		ATTACK_DOWN_TO_ALL_ENEMIES_STACK_WITHOUT_RIOT,	// 敵全体の攻撃力ダウン(累積・暴走以外)
		MEMBERS_ATTACK_PROTECT_SLIP_DAMAGE_MULTIPLE,	// 全員 毒を防ぐ
		MEMBERS_ATTACK_PROTECT_MUGEN_STATUS_MULTIPLE,	// 全員 混乱を防ぐ
		MEMBERS_ATTACK_PROTECT_1_TURN_MULTIPLE,			// 全員 スタンを防ぐ
		MEMBERS_DEFENSE_PROTECT_SINGLE,					// 防御を守る
		MEMBERS_RECOVERY_SLIP_DAMAGE_MULTIPLE,			// 全員 毒を回復
		MEMBERS_RECOVERY_ATTACK_PROTECT_SINGLE,			// 攻撃防止を回復
		MEMBERS_RECOVERY_ATTACK_PROTECT_MULTIPLE,		// 全員 攻撃防止を回復
		MEMBERS_RECOVERY_DEFENSE_PROTECT_SINGLE,		// 防御防止を回復
	}

	// ************************************************
	// 技能の動作
	// ************************************************
	private static string[] skill_pattern_string =
	{
		"None",

		"SelfAttackUp",
		"SelfDefenseUp",
		"SelfMaxLifeUp",
		"SelfCriticalUp",
		"SelfAvoidUp",

		"SelfProtectPoison",
		"SelfProtectDarkness",
		"SelfProtectConfusion",
		"SelfProtectStun",
		"SelfProtectFireDamageUp",
		"SelfProtectWaterDamageUp",
		"SelfProtectAirDamageUp",

		"SelfRecoverPoison",
		"SelfRecoverDarkness",
		"SelfRecoverConfusion",
		"SelfRecoverStun",
		"SelfRecoverFireDamageUp",
		"SelfRecoverWaterDamageUp",
		"SelfRecoverAirDamageUp",

		"PairAttackUp",
		"PairCriticalUp",

		"OtherAttackDown",
		"OtherDefenseDown",
		"OtherEnchantPoison",
		"OtherEnchantDarkness",
		"OtherEnchantConfusion",
		"OtherEnchantStun",
		"OtherEnchantFireDamageUp",
		"OtherEnchantWaterDamageUp",
		"OtherEnchantAirDamageUp",

		"BossSelfAttackUp",
		"BossSelfDefenseUp",
		"BossSelfDefenseDown"
	};

	// ************************************************
	// 状態異常
	// ************************************************
	public enum BufStatusKind
	{
		/// <summary>
		/// NONE is -1 so that POISON starts at 0 and the first seven members line up with
		/// buf_status_string. getBufStatus can return only NONE or POISON through AIR_UP, never the
		/// three *_ELEMENT members.
		/// </summary>
		NONE = -1,
		POISON = 0,		// 毒
		DARKNESS,		// 暗闇
		CONFUSION,		// 混乱
		STUN,			// スタン
		/// <summary>
		/// FIRE_UP, WATER_UP and AIR_UP must stay consecutive and in the order of
		/// NwWeaponConfig.ElementKind FIRE, WATER, AIR, because getElementUpKind adds the element
		/// value to FIRE_UP.
		/// </summary>
		FIRE_UP,		// 火属性の攻撃耐性アップ
		WATER_UP,		// 水属性の攻撃耐性アップ
		AIR_UP,			// 風属性の攻撃耐性アップ
		FIRE_ELEMENT,	// 火属性ダメージ演出
		WATER_ELEMENT,	// 水属性ダメージ演出
		WIND_ELEMENT	// 風属性ダメージ演出
	}

	// ************************************************
	// 状態異常
	// ************************************************
	private static string[] buf_status_string =
	{
		"Poison",		// 毒
		"Darkness",		// 暗闇
		"Confusion",	// 混乱
		"Stun",			// スタン
		"FireDamageUp",	// 火属性の攻撃耐性アップ
		"WaterDamageUp",// 水属性の攻撃耐性アップ
		"AirDamageUp"	// 風属性の攻撃耐性アップ
	};

	// ************************************************
	// 属性
	// ************************************************
	public enum ElementDmgKind
	{
		/// <summary>
		/// Order matches element_dmg_string; the string "NONE" at index 3 parses to NONE, as does
		/// any unmatched name.
		/// </summary>
		FIRE	= 0,
		WATER,
		AIR,
		NONE
	}
	
	// ************************************************
	// 属性
	// ************************************************
	private static string[] element_dmg_string =
	{
		"Fire",
		"Water",
		"Air",
		"NONE"
	};

	/// <summary>
	/// Array.IndexOf does an exact, case-sensitive match, so "passive" or a null name finds nothing
	/// and yields NONE.
	/// </summary>
	public static SkillKind getSkillKind( string kindName )
	{
		SkillKind result = SkillKind.NONE;

		int index = Array.IndexOf( skill_kind_string, kindName );
		if ( index >= 0 )
		{
			result = ( SkillKind )index;
		}

		return result;
	}

	public static PatternKind getSkillPattern( string kindName )
	{
		PatternKind result = PatternKind.NONE;

		int index = Array.IndexOf( skill_pattern_string, kindName );
		if ( index >= 0 )
		{
			result = ( PatternKind )index;
		}

		return result;
	}

	/// <summary>
	/// Returns null, not an empty array, for null or empty input. Pieces are not trimmed, so
	/// "SelfAttackUp, SelfDefenseUp" yields [SELF_ATTACK_UP, NONE] because of the leading space; a
	/// trailing comma adds a NONE entry.
	/// </summary>
	public static PatternKind[] getSkillPatterns( string kindNameArray )
	{
		if ( string.IsNullOrEmpty( kindNameArray ) ) return null;

		string[] nameArray = kindNameArray.Split( ',' );
		int nLength = nameArray.Length;
		PatternKind[] kindArray = new PatternKind[nLength];
		for ( int i = 0; i < nLength; i++ )
		{
			kindArray[i] = getSkillPattern( nameArray[i] );	
		}
		return kindArray;
	}

	public static BufStatusKind getBufStatus( string kindName )
	{
		BufStatusKind result = BufStatusKind.NONE;

		int index = Array.IndexOf( buf_status_string, kindName );
		if ( index >= 0 )
		{
			result = ( BufStatusKind )index;
		}

		return result;
	}

	/// <summary>
	/// Same splitting rules as getSkillPatterns: null for null or empty input, untrimmed pieces,
	/// and unknown pieces become NONE (-1).
	/// </summary>
	public static BufStatusKind[] getArrBufStatus( string kindNameArray )
	{
		if ( string.IsNullOrEmpty( kindNameArray ) ) return null;

		string[] nameArray = kindNameArray.Split( ',' );
		int nLength = nameArray.Length;
		BufStatusKind[] kindArray = new BufStatusKind[nLength];
		for ( int i = 0; i < nLength; i++ )
		{
			kindArray[i] = getBufStatus( nameArray[i] );
		}
		return kindArray;
	}

	/// <summary>
	/// Folds each protect, recover and enchant trio onto the one status it concerns; for example,
	/// SELF_PROTECT_STUN, SELF_RECOVER_STUN and OTHER_ENCHANT_STUN all give STUN. Attack, defense,
	/// pair, the unnamed values 31–33 and members from 34 on give NONE.
	/// </summary>
	public static BufStatusKind convertPatternToBadStatusKind( PatternKind ptn )
	{
		BufStatusKind result = BufStatusKind.NONE;

		switch ( ptn )
		{
		case PatternKind.SELF_PROTECT_POISON:
		case PatternKind.SELF_RECOVER_POISON:
		case PatternKind.OTHER_ENCHANT_POISON:
			result = BufStatusKind.POISON;
			break;
		case PatternKind.SELF_PROTECT_DARKNESS:
		case PatternKind.SELF_RECOVER_DARKNESS:
		case PatternKind.OTHER_ENCHANT_DARKNESS:
			result = BufStatusKind.DARKNESS;
			break;
		case PatternKind.SELF_PROTECT_CONFUSION:
		case PatternKind.SELF_RECOVER_CONFUSION:
		case PatternKind.OTHER_ENCHANT_CONFUSION:
			result = BufStatusKind.CONFUSION;
			break;
		case PatternKind.SELF_PROTECT_STUN:
		case PatternKind.SELF_RECOVER_STUN:
		case PatternKind.OTHER_ENCHANT_STUN:
			result = BufStatusKind.STUN;
			break;
	
		case PatternKind.SELF_PROTECT_FIRE_UP:
		case PatternKind.SELF_RECOVER_FIRE_UP:
		case PatternKind.OTHER_ENCHANT_FIRE_UP:
			result = BufStatusKind.FIRE_UP;
			break;
				
		case PatternKind.SELF_PROTECT_WATER_UP:
		case PatternKind.SELF_RECOVER_WATER_UP:
		case PatternKind.OTHER_ENCHANT_WATER_UP:
			result = BufStatusKind.WATER_UP;
			break;
				
		case PatternKind.SELF_PROTECT_AIR_UP:
		case PatternKind.SELF_RECOVER_AIR_UP:
		case PatternKind.OTHER_ENCHANT_AIR_UP:
			result = BufStatusKind.AIR_UP;
			break;
	
		default:
			break;
		}
		return result;
	}

	public static BufStatusKind getElementUpKind( NwWeaponConfig.ElementKind element )
	{
		BufStatusKind result = BufStatusKind.NONE;

		switch ( element )
		{
		case NwWeaponConfig.ElementKind.FIRE:
		case NwWeaponConfig.ElementKind.WATER:
		case NwWeaponConfig.ElementKind.AIR:
			// Offset by FIRE_UP (4): FIRE 0 gives 4 FIRE_UP, WATER 1 gives 5 WATER_UP, and AIR 2
			// gives 6 AIR_UP. LIGHT, DARK and NOTHING take the default and give NONE.
			int s_diff = (int)BufStatusKind.FIRE_UP;
			int num    = (int)element + s_diff;
			result     = (BufStatusKind)num;
			break;

		default:
			break;
		}
		return result;
	}

	public static ElementDmgKind getElementDmgKind( string kindName )
	{
		ElementDmgKind result = ElementDmgKind.NONE;

		int index = Array.IndexOf( element_dmg_string, kindName );
		if ( index >= 0 )
		{
			result = ( ElementDmgKind )index;
		}

		return result;
	}
}
