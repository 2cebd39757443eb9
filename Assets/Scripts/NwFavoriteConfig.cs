/*
 * Provides the favorite list's sort labels from the text table, and sorts a favorites list in
 * place by level or by maximum damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class NwFavoriteConfig
{
	public static string[] getFavoriteSortList()
	{
		return TextManager.getArrText( "favorite_sort" );
	}

	// ************************************************
	// お気に入りリストの整列
	// ************************************************
	public enum FavoriteSortMode
	{
		LEVEL_DESC,			// レベル
		LEVEL_ASC,
		MAX_DAMAGE_DESC,	// 最大ダメージ
		MAX_DAMAGE_ASC
	}

	public static void sort( ref List<NwDataFavoritesList> dataList, FavoriteSortMode mode )
	{
		// An unknown mode leaves the list unchanged.
		switch ( mode )
		{
		case FavoriteSortMode.LEVEL_DESC:
			// Swapping b and a gives descending order on the main key, while the id tie-break
			// stays ascending; two level 10 entries with ids 7 and 3 come out 3 then 7.
			dataList.Sort( ( a, b ) => compare( b.level, a.level, a.id, b.id ) );
			break;
		case FavoriteSortMode.LEVEL_ASC:
			dataList.Sort( ( a, b ) => compare( a.level, b.level, a.id, b.id ) );
			break;
		case FavoriteSortMode.MAX_DAMAGE_DESC:
			dataList.Sort( ( a, b ) => compare( b.max_damage, a.max_damage, a.id, b.id ) );
			break;
		case FavoriteSortMode.MAX_DAMAGE_ASC:
			dataList.Sort( ( a, b ) => compare( a.max_damage, b.max_damage, a.id, b.id ) );
			break;
		}
	}

	// 同じならユーザID 昇順
	private static int compare( long a, long b, long subA, long subB )
	{
		int ret = a.CompareTo( b );
		return ( ret != 0 ) ? ret : subA.CompareTo( subB );
	}
}
