/*
 * Coroutine that waits one frame at a time for GameController.is_ready, then sets menu music, the
 * footer, the background and the loading overlay before opening the help URL from the network
 * configuration in a web view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpManager : MonoBehaviour
{
	public Color bg_color;

	// Use this for initialization
	public IEnumerator Start ()
	{
		// Globalコンフィグが取れるまでちょっと待つ
		while(!GameController.is_ready)
		{
			yield return 0;
		}

		// BGMを再生
		SoundManager.instance.playBgm(SoundManager.BgmType.MENU, true);
		
		// フッターを再表示
		FooterManager.instance.show();

		// 背景を指定
		BackGroundManager.instance.change(BackGroundManager.BgType.GRADIENTBLUE, bg_color);

		//　通信用ローディングを消す。
		LoadEffectManager.instance.release();

		// WEBViewを開く
		_openWebView();
	}
		
	private void _openWebView()
	{
		string url = NetworkManager.instance.getNwConfiguration().getData().webview.help;
		// The view is full width by window height minus 40, with y at minus half that height; a
		// height of 960 gives 920 tall at -460.
		Vector2 winpos = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f, -(GlobalConfig.WINDOW_SIZE_HEIGHT - 40) * 0.5f);
		Vector2 winsize = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT - 40);
		WebViewManager.instance.openUrl(url, winpos, winsize, null, true, false);
	}
}
