/*
 * Looks up a sub-character's name in a localized text array by enum value; NONE gives an empty
 * string.
 */
using UnityEngine;

public class NwStoryConfig
{
	public enum SubCharaType
	{
		CATHARINE = 0,
		JEANBABA,
		ROLE,
		NONE		= -1
	}

	public static string getCharaName( SubCharaType type )
	{
		if ( type == SubCharaType.NONE ) return string.Empty;

		return TextManager.getArrText( "story_sub_chara_name" )[(int)type];
	}
}
