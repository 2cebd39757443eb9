/*
 * Holds the my-page response: the unclaimed present count, the unread notice count, the user's
 * profile built by NwDataUserData, whether an event is running, and an optional advertisement URL.
 * Every key except "advertisementUrl" is required; that one becomes null when absent.
 */
using UnityEngine;
using System.Collections;

// ---------------------
// マイページで使用する情報
// ---------------------
public class NwDataUserMypage
{
	public int present_count;		// 受取数
	public int user_notice_count;	// ユーザお知らせの未読件数
	public NwSDataNotice[] notices;	// お知らせ情報
	public NwDataUserData user;		// ユーザ情報
	public bool event_opening_flag;	// 開催していたら表示される
	public string event_page_url;	// イベントページURL（広告バナーURL）

	public NwDataUserMypage (Hashtable result)
	{
		// 受取数取得
		this.present_count = int.Parse (result ["presentCount"].ToString ());
		
		// ユーザお知らせの未読件数取得
		this.user_notice_count = int.Parse (result ["userNoticeCount"].ToString ());
		
		// ユーザ情報
		this.user = new NwDataUserData (result ["user"] as Hashtable);
		
		// イベント情報取得
		this.event_opening_flag = bool.Parse (result ["eventOpeningFlag"].ToString ());
		
		// イベント画像URL
		this.event_page_url = result.ContainsKey("advertisementUrl") ? result["advertisementUrl"].ToString() : null;
	}
}
