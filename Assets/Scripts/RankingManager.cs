/*
 * Waits for the game to be ready, sets up the music, footer and background, then opens the ranking
 * URL from the server configuration in a web view.
 */
using UnityEngine;
using System.Collections;

public class RankingManager : MonoBehaviour
{
	public Color bg_color = Color.white;

	private IEnumerator Start()
	{
		while (GameController.is_ready == false)
		{
			yield return 0;
		}

		SoundManager.instance.playBgm(SoundManager.BgmType.HOME, true);

		FooterManager.instance.show();

		BackGroundManager.instance.change(BackGroundManager.BgType.ColorBg, bg_color, true);

		LoadEffectManager.instance.release(null);

		_openWebView();
	}

	private void _openWebView()
	{
		string url = NetworkManager.instance.getNwConfiguration().getData().webview.ranking;

		// The web view is 40 units shorter than the window. With a 320 by 480 window it is 320 by
		// 440 and placed at (160, -220).
		Vector2 pos = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f, -(GlobalConfig.WINDOW_SIZE_HEIGHT - 40f) * 0.5f);
		Vector2 size = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT - 40f);
		WebViewManager.instance.openUrl(url, pos, size, null, true, false);
	}
}
