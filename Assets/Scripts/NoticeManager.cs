/*
 * Shows the notice page as a full-window web view once GameController is ready. A LOAD-type web
 * view event plays a sound and reconnects to MyPage, and other events go to the default handler. A
 * failed MyPage connection retries by calling _goMypage again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoticeManager : MonoBehaviour
{
	public Color bg_color;

	// 初期化
	private IEnumerator Start()
	{
		while(! GameController.is_ready) yield return 0;
		
		SoundManager.instance.playBgm(SoundManager.BgmType.TRADITIONAL_SONG, true, 0.5f);
		
		FooterManager.instance.hide();
		BackGroundManager.instance.change(BackGroundManager.BgType.FREQUENCY_1, this.bg_color, true);
		LoadEffectManager.instance.release();
	

		this._openWebview();
	}

	private void _openWebview()
	{
		string url = NetworkManager.instance.getNwConfiguration().getData().webview.notice;
		// Centered on the window; a 640x960 window gives (320, -480).
		Vector2 center_pos = new Vector2( GlobalConfig.WINDOW_SIZE_WIDTH*0.5f, -GlobalConfig.WINDOW_SIZE_HEIGHT*0.5f );
		Vector2 size = new Vector2( GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT );
		WebViewManager.instance.openUrl(url,center_pos,size,cb_webview,true,true);
	}
	protected void cb_webview(Hashtable data)//ユーザーメニューにてマイページに戻る
	{
		if(WebViewManager.instance.type == WebViewManager.DataType.LOAD)
		{
			SoundManager.instance.playSe(SoundManager.SeType.POSITIVE);
			this._goMypage();
		}
		else
		{
			WebViewManager.instance.cb_default(data);
		}
	}

	private void _goMypage()
	{
		// The error callback calls this method again, so a failed connection is retried.
		SceneManager.instance.startTopConnect("MyPage",true,null,delegate(NetworkManager.NetworkError err){this._goMypage();});//通信してシーン遷移ドン
	}
}
