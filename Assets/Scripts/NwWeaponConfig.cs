/*
 * Parses weapon kind, equipment area, damage, element and attack-kind names into enums through
 * parallel string tables whose order must match each enum's numeric values. It also builds
 * localized display names from TextManager keys. Weapon lists are filtered by WeaponFilter and
 * sorted by WeaponSortMode. sort picks one of a set of shared comparer instances, and each
 * comparer orders nulls first and passes its key field plus weapon_id to GlobalHelper. The chosen
 * sort mode is persisted in PlayerPrefs, and rarity display data is cached from the network
 * configuration on first use.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class NwWeaponConfig
{
	/// <summary>
	/// Appended to GlobalConfig.PREFS_KEY to form the PlayerPrefs key that userSortMode reads and
	/// writes.
	/// </summary>
	private static readonly string SORT_KEY = "sort";

	public static int min_rank_rare = 3;
	public static int min_rank_super_rare = 5;

	public static int cur_deck_index = -1;

	// ************************************************
	// 武器の装備区分
	// ************************************************
	public enum WeaponEquipmentArea
	{
		/// <summary>
		/// ATTACK and DEFENCE line up with "Attack" and "Defense" in weapon_equipment_area_string;
		/// NONE is the fallback for any other name.
		/// </summary>
		ATTACK = 0,
		DEFENCE,

		NONE
	}

	// ************************************************
	// 武器の種類
	// ************************************************
	private static string[] weapon_kind_string =
	{
		"Sword",
		"Lance",
		"Ax",
		"Throwing",
		"Bow",
		"Gun",
		"Stick",
		"Whip",
		"MusicalInstrument",

		"Armor",
		"Helm",
		"Glove",
		"Dress",
		"Hat",
		"Shield",
		"Shoes",
		"Mantle",
		"Accessory"
	};

	public static string getWeaponKindName( WeaponKind kind )
	{
		// Indexes weapon_kind_string by enum value, so NONE (18) is past the end of the 18-entry
		// table and throws IndexOutOfRangeException; callers must pass a real kind.
		return weapon_kind_string[(int)kind];
	}

	// ************************************************
	// 武器の種類
	// ************************************************
	public enum WeaponKind
	{
		/// <summary>
		/// Values 0–17 must match the order of weapon_kind_string, since getWeaponKind casts the
		/// found index; "Bow" at index 4 gives BOW.
		/// </summary>
		SWORD = 0,
		LANCE,
		AX,
		THROWING,
		BOW,
		GUN,
		STICK,
		WHIP,
		MUSICAL_INSTRUMENT,
		
		ARMOR,
		HELM,
		GLOVE,
		DRESS,
		HAT,
		SHIELD,
		SHOES,
		MANTLE,
		ACCESSORY,

		NONE
	}

	/// <summary>
	/// The match is exact and case-sensitive; a null or unknown name gives NONE.
	/// </summary>
	public static WeaponKind getWeaponKind( string kindName )
	{
		WeaponKind result = WeaponKind.NONE;
		int index = Array.IndexOf( weapon_kind_string, kindName );
		if ( index != -1 )
		{
			result = ( WeaponKind )index;
		}
		return result;
	}

	/// <summary>
	/// Returns null for null or empty input. Pieces are split on commas without trimming, so
	/// "Sword, Lance" gives [SWORD, NONE] because of the space.
	/// </summary>
	public static WeaponKind[] getWeaponKinds( string kindNameArray )
	{
		if ( string.IsNullOrEmpty( kindNameArray ) ) return null;

		string[] nameArray = kindNameArray.Split( ',' );
		int nLength = nameArray.Length;
		WeaponKind[] kindArray = new WeaponKind[nLength];
		for ( int i = 0; i < nLength; i++ )
		{
			kindArray[i] = getWeaponKind( nameArray[i] );	
		}
		return kindArray;
	}

	// ************************************************
	// 武器の装備区分
	// ************************************************
	private static string[] weapon_equipment_area_string =
	{
		"Attack",
		"Defense"
	};

	/// <summary>
	/// Only the spelling "Defense" matches, giving DEFENCE at index 1.
	/// </summary>
	public static WeaponEquipmentArea getWeaponEquipmentArea( string kindName )
	{
		WeaponEquipmentArea result = WeaponEquipmentArea.NONE;
		int index = Array.IndexOf( weapon_equipment_area_string, kindName );
		if ( index != -1 )
		{
			result = ( WeaponEquipmentArea )index;
		}
		return result;
	}

	// ************************************************
	// ダメージ種別
	// ************************************************
	public enum DamageKind
	{
		/// <summary>
		/// HIT through STUN and NONE match damage_kind_string indices 0–4. DECREASE and Dura have
		/// no string, so getDamageKind never returns them.
		/// </summary>
		HIT = 0,
		MISS,
		CRITICAL,
		STUN,
		
		NONE,
		DECREASE,	// 軽減
		Dura		// 貫通魔剣ダメージ
	}

	// ************************************************
	// ダメージ種別
	// ************************************************
	private static string[] damage_kind_string =
	{
		"Hit",
		"Miss",
		"Critical",
		"Stun",

		"None"
	};

	/// <summary>
	/// Unknown names give NONE (4), the same value that "None" parses to.
	/// </summary>
	public static DamageKind getDamageKind( string kindName )
	{
		DamageKind result = DamageKind.NONE;
		int index = Array.IndexOf( damage_kind_string, kindName );
		if ( index != -1 )
		{
			result = ( DamageKind )index;
		}
		return result;
	}

	public static string getWeaponDispName( WeaponKind kind )
	{
		// The key is built from the enum member name, so WeaponKind.SWORD looks up
		// "weapon_kind_SWORD".
		return TextManager.getText( "weapon_kind_" + kind.ToString() );
	}

	// ************************************************
	// 属性
	// ************************************************
	public enum ElementKind
	{
		/// <summary>
		/// Order matches element_kind_string. isFilterMatchItem relies on it by subtracting 4 from
		/// a WeaponFilter, and NwSkillConfig.getElementUpKind relies on FIRE, WATER and AIR being
		/// 0–2.
		/// </summary>
		FIRE	= 0,
		WATER,
		AIR,
		LIGHT,
		DARK,

		NOTHING
	}

	// ************************************************
	// 属性
	// ************************************************
	private static string[] element_kind_string =
	{
		"Fire",
		"Water",
		"Air",
		"Light",
		"Dark",

		"Nothing"
	};

	public static ElementKind getElementKind( string kindName )
	{
		ElementKind result = ElementKind.NOTHING;
		
		// A null name skips the lookup and stays NOTHING; "Nothing" at index 5 parses to the same
		// value.
		if ( kindName != null )
		{
			int index = Array.IndexOf( element_kind_string, kindName );
			if ( index != -1 )
			{
				result = ( ElementKind )index;
			}
		}
		return result;
	}

	/// <summary>
	/// Same split rules as getWeaponKinds; unmatched pieces become NOTHING.
	/// </summary>
	public static ElementKind[] getElementKinds( string kindNameArray )
	{
		if ( string.IsNullOrEmpty( kindNameArray ) ) return null;

		string[] nameArray = kindNameArray.Split( ',' );
		int nLength = nameArray.Length;
		ElementKind[] kindArray = new ElementKind[nLength];
		for ( int i = 0; i < nLength; i++ )
		{
			kindArray[i] = getElementKind( nameArray[i] );	
		}
		return kindArray;
	}

	// ************************************************
	// 耐性・弱点
	// ************************************************
	public enum AttackKind
	{
		/// <summary>
		/// RESIST, WEAKNESS and COMMON match attack_kind_string indices 0–2. SUPPORT has no string,
		/// so getAttackKind never returns it.
		/// </summary>
		RESIST = 0,
		WEAKNESS,

		COMMON,
		SUPPORT	// 補助
	}

	// ************************************************
	// 耐性・弱点
	// ************************************************
	private static string[] attack_kind_string =
	{
		"Resist",
		"Weakness",

		"Common"
	};

	public static AttackKind getAttackKind( string kindName )
	{
		// The fallback is COMMON rather than a separate none value, so null, unknown names and
		// "Common" all give COMMON.
		AttackKind result = AttackKind.COMMON;
		
		if ( kindName != null )
		{
			int index = Array.IndexOf( attack_kind_string, kindName );
			if ( index != -1 )
			{
				result = ( AttackKind )index;
			}
		}
		return result;
	}

	/// <summary>
	/// Lazily built map from rarity number to its configuration entry. It is filled once from the
	/// network configuration and never rebuilt, so later configuration changes are not seen.
	/// </summary>
	private static Dictionary<int, NwDataConfiguration.Rarity> _raritys;

	public static string getWeaponNameWithRariry( NwDataWeaponData weapon )
	{
		// The first call needs NetworkManager's configuration data to be loaded. Dictionary.Add
		// throws ArgumentException if two entries share a rarity number.
		if ( _raritys == null )
		{
			_raritys = new Dictionary<int, NwDataConfiguration.Rarity>();
			
			NwDataConfiguration.Rarity[] raritys = NetworkManager.instance.getNwConfiguration().getData().weapon_rarities;
			
			foreach ( NwDataConfiguration.Rarity val in raritys )
			{
				_raritys.Add( val.rarity, val );
			}
		}

		// Format arguments are, in order, the weapon name, the rarity color and the rarity name. A
		// weapon.rarity missing from the map throws KeyNotFoundException.
		return string.Format( TextManager.getText( "weapon_name_format" ),
		                      weapon.name,
		                      _raritys[weapon.rarity].color,
		                      _raritys[weapon.rarity].name );
	}

	public static string getElementDispName( ElementKind kind )
	{
		// The key comes from the member name, so ElementKind.DARK reads "element_kind_DARK".
		return TextManager.getText( "element_kind_" + kind.ToString() );
	}

	public static string[] getWeaponFilterList()
	{
		return TextManager.getArrText( "weapon_filter" );
	}

	public enum WeaponFilter
	{
		/// <summary>
		/// FIRE through NOTHING (4–9) are ElementKind shifted by 4; isFilterMatchItem subtracts 4
		/// to compare them with a weapon's element.
		/// </summary>
		ALL = 0,
		EQUIP,
		ATTACK,
		DEFENSE,
		FIRE,
		WATER,
		AIR,
		LIGHT,
		DARK,
		NOTHING
	}

	public static string[] getWeaponSortList()
	{
		return TextManager.getArrText( "weapon_sort" );
	}

	public enum WeaponSortMode
	{
		GET_NEW,
		RARITY_DESC,
		RARITY_ASC,
		COST_DESC,
		COST_ASC,
		ATTACK_DESC,
		ATTACK_ASC,
		DEFENSE_DESC,
		DEFENSE_ASC,
		LEVEL_DESC,
		LEVEL_ASC,
		EVOL_DESC,
		EVOL_ASC,
		ID_ASC,
		IS_EQUIP,
		/// <summary>
		/// TYPE has no case in sort, so choosing it leaves the list unchanged.
		/// </summary>
		TYPE	// 種類順
	}
	
	public static WeaponSortMode userSortMode {
		// A missing key reads as GET_NEW. The stored int is cast back without a range check, so an
		// out-of-range value falls to the default branch of sort.
		get{ return (WeaponSortMode)PlayerPrefs.GetInt( GlobalConfig.PREFS_KEY + SORT_KEY, (int)WeaponSortMode.GET_NEW ); }
		set{ PlayerPrefs.SetInt( GlobalConfig.PREFS_KEY + SORT_KEY, (int)value ); }
	}

	/// <summary>
	/// The comparers hold no state, so one shared instance per mode is reused by every sort call.
	/// </summary>
	private static GetNew _get_new = new GetNew();
	private static RarityDesc _rarity_desc = new RarityDesc();
	private static RarityAsc _rarity_asc = new RarityAsc();
	private static AttackDesc _attack_desc = new AttackDesc();
	private static AttackAsc _attack_asc = new AttackAsc();
	private static DefenseDesc _defense_desc = new DefenseDesc();
	private static DefenseAsc _defense_asc = new DefenseAsc();
	private static CostDesc _cost_desc = new CostDesc();
	private static CostAsc _cost_asc = new CostAsc();
	private static LevelDesc _level_desc = new LevelDesc();
	private static LevelAsc _level_asc = new LevelAsc();
	private static EvolDesc _evol_desc = new EvolDesc();
	private static EvolAsc _evol_asc = new EvolAsc();
	private static IDAsc _id_asc = new IDAsc();
	private static IsEquip _is_equip = new IsEquip();

	/* ================================================================ */
	/*	武器リストの整列												*/
	/* ---------------------------------------------------------------- */
	/*!
		@brief	武器リストの整列
		@param[in/out] dataList 整列する武器リスト
		@param[in] mode 武器リストの整列モード
	*/ /* ---------------------------------------------------------------- */
	public static void sort( ref List<NwDataWeaponData> dataList, WeaponSortMode mode )
	{
		// List.Sort reorders the caller's list in place, and the ref is never reassigned.
		// List.Sort is not stable, so items that compare equal may change order.
		switch ( mode )
		{
		case WeaponSortMode.GET_NEW:
			dataList.Sort( _get_new );
			break;
		case WeaponSortMode.RARITY_DESC:
			dataList.Sort( _rarity_desc );
			break;
		case WeaponSortMode.RARITY_ASC:
			dataList.Sort( _rarity_asc );
			break;
		case WeaponSortMode.ATTACK_DESC:
			dataList.Sort( _attack_desc );
			break;
		case WeaponSortMode.ATTACK_ASC:
			dataList.Sort( _attack_asc );
			break;
		case WeaponSortMode.DEFENSE_DESC:
			dataList.Sort( _defense_desc );
			break;
		case WeaponSortMode.DEFENSE_ASC:
			dataList.Sort( _defense_asc );
			break;
		case WeaponSortMode.COST_DESC:
			dataList.Sort( _cost_desc );
			break;
		case WeaponSortMode.COST_ASC:
			dataList.Sort( _cost_asc );
			break;
		case WeaponSortMode.LEVEL_DESC:
			dataList.Sort( _level_desc );
			break;
		case WeaponSortMode.LEVEL_ASC:
			dataList.Sort( _level_asc );
			break;
		case WeaponSortMode.EVOL_DESC:
			dataList.Sort( _evol_desc );
			break;
		case WeaponSortMode.EVOL_ASC:
			dataList.Sort( _evol_asc );
			break;
		case WeaponSortMode.ID_ASC:
			dataList.Sort( _id_asc );
			break;
		case WeaponSortMode.IS_EQUIP:
			dataList.Sort( _is_equip );
			break;

		// TYPE, and any stored value outside the listed modes, reaches here and leaves the list as
		// it was.
		default:
			break;
		}
	}

	/* ================================================================ */
	/*	フィルタが一致するアイテムかどうか判定							*/
	/* ---------------------------------------------------------------- */
	/*!
		@brief	フィルタが一致するアイテムかどうか判定
		@param	[in] filterId フィルタ種類
		@param	[in] data フィルタ対象
	*/ /* ---------------------------------------------------------------- */
	public static bool isFilterMatchItem( WeaponFilter filterId, NwDataWeaponData data )
	{
		// Each branch accepts one kind of filter. ALL fails every branch, so it always returns
		// false here.
		if ( ( filterId == WeaponFilter.ATTACK ) && ( data.equipment_area == WeaponEquipmentArea.ATTACK ) )
		{
			return true;
		}

		if ( ( filterId == WeaponFilter.DEFENSE ) && ( data.equipment_area == WeaponEquipmentArea.DEFENCE ) )
		{
			return true;
		}

		if ( ( filterId == WeaponFilter.EQUIP ) && ( data.equipped_flag ) )
		{
			return true;
		}

		// Element filters: filterId - 4 maps FIRE(4) to 0, WATER(5) to 1, and so on up to
		// NOTHING(9) to 5, matching ElementKind. EQUIP, ATTACK and DEFENSE give -3, -2 and -1,
		// which match no named ElementKind value. As a result, an attack, defense or equip filter
		// that failed its own branch returns false.
		if( ( filterId != WeaponFilter.ALL ) && (int)( filterId - 4 ) == (int)( data.element ))
		{
			return true;
		}
		return false;
	}

	// ************************************************
	// 比較: 取得順 降順
	// ************************************************
	public class GetNew : IComparer<NwDataWeaponData>
	{
		public GetNew()
		{
		}

		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			// The same reference, including both null, compares equal, and a null item sorts
			// before any non-null one. Every comparer below opens with this same guard.
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			// The id field is the primary pair given to GlobalHelper.sortDesc, with weapon_id as
			// the second pair.
			return GlobalHelper.sortDesc( dataA.id, dataB.id, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: レア度 降順
	// ************************************************
	public class RarityDesc : IComparer<NwDataWeaponData>
	{
		public RarityDesc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;
			
			// rarity is the primary pair and weapon_id the second, through sortDesc.
			return GlobalHelper.sortDesc( dataA.rarity, dataB.rarity, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: レア度 昇順
	// ************************************************
	public class RarityAsc : IComparer<NwDataWeaponData>
	{
		public RarityAsc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;
			
			// Uses the same fields as RarityDesc, ordered through sortAsc instead.
			return GlobalHelper.sortAsc( dataA.rarity, dataB.rarity, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: 攻撃力 降順
	// ************************************************
	public class AttackDesc : IComparer<NwDataWeaponData>
	{
		public AttackDesc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			int a = dataA.attack_point;
			int b = dataB.attack_point;
			// attack_point is compared as stored on the data object.
			return GlobalHelper.sortDesc( a, b, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: 攻撃力 昇順
	// ************************************************
	public class AttackAsc : IComparer<NwDataWeaponData>
	{
		public AttackAsc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			int a = dataA.attack_point;
			int b = dataB.attack_point;
			return GlobalHelper.sortAsc( a, b, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: 防御力 降順
	// ************************************************
	public class DefenseDesc : IComparer<NwDataWeaponData>
	{
		public DefenseDesc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			int a = dataA.defense_point;
			int b = dataB.defense_point;
			// defense_point is compared as stored on the data object.
			return GlobalHelper.sortDesc( a, b, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: 防御力 昇順
	// ************************************************
	public class DefenseAsc : IComparer<NwDataWeaponData>
	{
		public DefenseAsc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			int a = dataA.defense_point;
			int b = dataB.defense_point;
			return GlobalHelper.sortAsc( a, b, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: 装備コスト 降順
	// ************************************************
	public class CostDesc : IComparer<NwDataWeaponData>
	{
		public CostDesc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			// equipment_cost is the primary pair and weapon_id the second.
			return GlobalHelper.sortDesc( dataA.equipment_cost, dataB.equipment_cost, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: 装備コスト 昇順
	// ************************************************
	public class CostAsc : IComparer<NwDataWeaponData>
	{
		public CostAsc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			return GlobalHelper.sortAsc( dataA.equipment_cost, dataB.equipment_cost, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: レベル 降順
	// ************************************************
	public class LevelDesc : IComparer<NwDataWeaponData>
	{
		public LevelDesc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			// level is the primary pair and weapon_id the second.
			return GlobalHelper.sortDesc( dataA.level, dataB.level, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: レベル 昇順
	// ************************************************
	public class LevelAsc : IComparer<NwDataWeaponData>
	{
		public LevelAsc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			return GlobalHelper.sortAsc( dataA.level, dataB.level, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: 進化可能 降順
	// ************************************************
	public class EvolDesc : IComparer<NwDataWeaponData>
	{
		public EvolDesc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			// makeable_flag is mapped to 1 or 0 so the flag can be compared as an int.
			int a = ( dataA.makeable_flag ) ? 1 : 0;
			int b = ( dataB.makeable_flag ) ? 1 : 0;
			return GlobalHelper.sortDesc( a, b, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: 進化可能 昇順
	// ************************************************
	public class EvolAsc : IComparer<NwDataWeaponData>
	{
		public EvolAsc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			// Inverts the flag, so makeable is 0 and not makeable is 1, and still calls sortDesc.
			// The primary order is the reverse of EvolDesc, while the weapon_id pair is passed the
			// same way as there.
			int a = ( dataA.makeable_flag ) ? 0 : 1;
			int b = ( dataB.makeable_flag ) ? 0 : 1;
			return GlobalHelper.sortDesc( a, b, dataA.weapon_id, dataB.weapon_id );
		}
	}

	/* ================================================================ */
	/*	ID ソート														*/
	/* ---------------------------------------------------------------- */
	/*!
		@brief	武器ID->昇順
	*/ /* ---------------------------------------------------------------- */
	public class IDAsc : IComparer<NwDataWeaponData>
	{
		public IDAsc()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;

			// weapon_id is passed as both the primary and the second pair, so no other field
			// breaks ties between entries with the same weapon_id.
			return GlobalHelper.sortAsc( dataA.weapon_id, dataB.weapon_id, dataA.weapon_id, dataB.weapon_id );
		}
	}

	// ************************************************
	// 比較: 装備中 優先
	// ************************************************
	public class IsEquip : IComparer<NwDataWeaponData>
	{
		public IsEquip()
		{
		}
		
		public int Compare( NwDataWeaponData dataA, NwDataWeaponData dataB )
		{
			if ( dataA == dataB ) return 0;
			if ( dataA == null ) return -1;
			if ( dataB == null ) return 1;
			
			// Equipped maps to 1 and goes through sortDesc, the same pattern EvolDesc uses for
			// makeable_flag.
			int a = ( dataA.equipped_flag ) ? 1 : 0;
			int b = ( dataB.equipped_flag ) ? 1 : 0;
			return GlobalHelper.sortDesc( a, b, dataA.weapon_id, dataB.weapon_id );
		}
	}
}
