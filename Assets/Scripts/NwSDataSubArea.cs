/*
 * Parses a sub-area's id, level and story auto-play flag, all required. bool.Parse needs the flag
 * to read as true or false.
 */
using System.Collections;

//SubAreaデータ情報
public class NwSDataSubArea
{
	public long id;
	public int level;	// レベル
	public bool story_play_flg;	// ストーリー自動再生有無

	public NwSDataSubArea( Hashtable data )
	{
		this.id = long.Parse( data["id"].ToString() );
		this.level = int.Parse( data["level"].ToString() );
		this.story_play_flg = bool.Parse( data["storyAutoPlayFlag"].ToString() );
	}

}
