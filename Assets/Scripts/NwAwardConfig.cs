/*
 * Maps the award list filter to the category name sent to the server, and reads the filter labels
 * from the text table.
 */
using UnityEngine;

public class NwAwardConfig
{
	// ************************************************
	// 称号リストの絞り込み
	// ************************************************
	public enum AwardCategory
	{
		NEW = 0,			// 新着
		ALL					// すべて
	}

	private static string[] award_category_string =
	{
		"New",
		"All"
	};

	public static string getAwardCategoryName( AwardCategory category )
	{
		// The enum value indexes the array, so NEW gives "New" and ALL gives "All"; any other
		// value throws.
		return award_category_string[(int)category];
	}

	public static string[] getAwardFilterList()
	{
		return TextManager.getArrText( "award_filter" );
	}
}
