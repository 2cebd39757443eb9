/*
 * Parses a story response into its ordered script entries, the background image ID and version,
 * and an optional title. The constructor reads "script", then "backGround", then "title";
 * title_active records whether a title was sent, and title is empty otherwise.
 */
using UnityEngine;
using System.Collections;

public class NwDataStoryData {

	public NwSDataStoryData[] script;

	public string title;					// タイトル画像
	public bool title_active;
	public long bg_id;				// BGパス
	public int bg_image_version;
	
	public NwDataStoryData(Hashtable data) {

		// 各スクリプトデータ取得
		_setScriptData(data["script"] as Hashtable);

		// BGデータ取得
		_setBGData(data["backGround"] as Hashtable);

		// タイトル情報
		title_active = data.ContainsKey("title");
		title = title_active ? data["title"].ToString() : string.Empty;
	}

	// 各スクリプトデータ取得
	private void _setScriptData(Hashtable data) {
		ArrayList entry = data["entry"] as ArrayList;
		int cnt = entry.Count;

		// With zero entries script stays null rather than a zero-length array.
		if( cnt > 0 ) {
			script = new NwSDataStoryData[cnt];
			for( int i = 0; i < cnt; ++i ) {
				script[i] = new NwSDataStoryData(entry[i] as Hashtable);
			}
		}
	}

	// BGデータ取得
	private void _setBGData(Hashtable data) {
		bg_id = long.Parse(data["id"].ToString());
		bg_image_version = int.Parse(data["imageVersion"].ToString());
	}
}
