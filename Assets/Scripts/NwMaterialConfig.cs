/*
 * Converts server material category names to CategoryKind, and sorts material lists in place by
 * id, rarity or owned count, breaking ties by material id in ascending order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NwMaterialConfig
{
	// ************************************************
	// 素材の分類(先頭は絞り込み無し)
	// ************************************************
	public enum CategoryKind
	{
		ALL = 0,			// すべて
		DORO,				// ドロップ素材

		NOTHING,
		/// <summary>
		/// NONE is an alias of ALL, the no-filter entry, while NOTHING is what an unknown name maps
		/// to.
		/// </summary>
		NONE = ALL
	}

	// サーバの分類名(DORO から順に)
	private static string[] category_kind_string =
	{
		"Doro"
	};

	public static CategoryKind getCategoryKind( string kindName )
	{
		CategoryKind result = CategoryKind.NOTHING;
		int index = Array.IndexOf( category_kind_string, kindName );
		if ( index != -1 )
		{
			// The array starts at DORO, so the index is shifted by one: "Doro" at index 0 gives
			// DORO (1). ALL has no server name.
			result = ( CategoryKind )( index + 1 );
		}
		return result;
	}

	// ************************************************
	// 素材リストの整列
	// ************************************************
	public enum MaterialSortMode
	{
		GET_NEW,			// 取得順
		RARITY_DESC,
		RARITY_ASC,
		OWN_COUNT_DESC,		// 所持数
		OWN_COUNT_ASC
	}

	public static void sort( ref List<NwSDataMaterial> dataList, MaterialSortMode mode )
	{
		// An unknown mode leaves the list unchanged.
		switch ( mode )
		{
		case MaterialSortMode.GET_NEW:
			// GET_NEW orders by id, highest first; equal ids fall back to material id ascending.
			dataList.Sort( ( a, b ) => compare( b.id, a.id, a.material_id, b.material_id ) );
			break;
		case MaterialSortMode.RARITY_DESC:
			dataList.Sort( ( a, b ) => compare( b.rarity, a.rarity, a.material_id, b.material_id ) );
			break;
		case MaterialSortMode.RARITY_ASC:
			dataList.Sort( ( a, b ) => compare( a.rarity, b.rarity, a.material_id, b.material_id ) );
			break;
		case MaterialSortMode.OWN_COUNT_DESC:
			dataList.Sort( ( a, b ) => compare( b.own_count, a.own_count, a.material_id, b.material_id ) );
			break;
		case MaterialSortMode.OWN_COUNT_ASC:
			dataList.Sort( ( a, b ) => compare( a.own_count, b.own_count, a.material_id, b.material_id ) );
			break;
		}
	}

	// 同じなら素材ID 昇順
	private static int compare( long a, long b, long subA, long subB )
	{
		int ret = a.CompareTo( b );
		return ( ret != 0 ) ? ret : subA.CompareTo( subB );
	}
}
