/*
 * Parses one line of a story script: the two character IDs, the message lines, which side speaks,
 * and optional yes/no follow-up lines. The speaker's name is looked up from the ID on the speaking
 * side, and "yesMsg" and "noMsg" are parsed recursively into the same type, so a branch may hold
 * further branches.
 */
using UnityEngine;
using System.Collections;

public class NwSDataStoryData {

	// キャラクターによる定数定義
	public int left_id;
	public int right_id;

	// 名前
	public string name;

	// メッセージ	
	public string[] message;
	/// <summary>
	/// Always equals message.Length after construction.
	/// </summary>
	public int msg_cnt;

	// サブ会話フラグ
	public bool is_left;
	public bool is_branch;

	// サブ会話はYes/Noで分岐する
	public NwSDataStoryData yes_msg;	// 「はい」を選んだ場合
	public NwSDataStoryData no_msg;	// 「いいえ」を選んだ場合

	/// <summary>
	/// The IDs and is_left must be set before the name lookup reads them; e.g. position "right"
	/// with charaIds [3, 7] looks up the name for 7.
	/// </summary>
	public NwSDataStoryData(Hashtable data) {
		// キャラクターIDを格納
		_setCharaId(data["charaIds"] as ArrayList);
				
		// メッセージを格納(物語の分岐が存在することを見据えて、動的確保)
		_setMessage(data["message"] as ArrayList);

		// 左右判定
		is_left = (data["position"].ToString() == "left");

		// 名前を格納
		name = NwStoryConfig.getCharaName((NwStoryConfig.SubCharaType)(is_left ? left_id : right_id));

		// ブランチ判定
		is_branch = data.ContainsKey("branch") ? bool.Parse(data["branch"].ToString()) : false;

		// サブ会話
		yes_msg = data.ContainsKey("yesMsg") ? new NwSDataStoryData(data["yesMsg"] as Hashtable) : null;
		no_msg = data.ContainsKey("noMsg") ? new NwSDataStoryData(data["noMsg"] as Hashtable) : null;
	}

	// キャラクターIDを格納
	private void _setCharaId(ArrayList arr) {
		// 与えられた配列の要素数は必ず２、とする
		left_id = int.Parse(arr[0].ToString());
		// The list must hold at least two elements; fewer makes the ArrayList indexer throw.
		right_id = int.Parse(arr[1].ToString());
	}

	// メッセージを格納
	private void _setMessage(ArrayList arr) {
		// これは下で動的に確保しているメッセージ配列の要素数
		msg_cnt = arr.Count;
		message = new string[msg_cnt];
		for( int i = 0; i < msg_cnt; ++i ) {
			message[i] = arr[i].ToString();
		}			
	}
}
