/*
 * Sets up the album screen once the game reports ready. It starts the album BGM, shows the footer,
 * switches the background to bg_color, releases the loading effect, and then opens a web view on
 * the album URL taken from the network configuration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アルバムシーンを管理
/// </summary>
public class AlbamManager : MonoBehaviour {

	#region [Inspecter] バー類

	public Color bg_color;							// BGカラー

	#endregion

	#region [本処理] 共通Unity関数

	/// <summary>
	/// ローカル関数：起動時の処理
	/// </summary>
	public IEnumerator Start() {
		// 非同期通信待ち
		while (GameController.is_ready == false) { yield return 0; }

		// BGM追加
		SoundManager.instance.playBgm(SoundManager.BgmType.ALBAM, true);

		// フッターを表示
		FooterManager.instance.show();
		
		// 背景色変更
		BackGroundManager.instance.change(BackGroundManager.BgType.LINE, bg_color, true);
		
		// ロード解除
		LoadEffectManager.instance.release();

		// WebView起動
		_openWebView();
	}

	/// <summary>
	/// アルバム画面を開く
	/// </summary>
	private void _openWebView() {
		// ネットワーク設定を取得
		string url = NetworkManager.instance.getNwConfiguration().getData().webview.album;

		// The web view is the window minus 40 units of height, with its Y at minus half that
		// height and its X at half the width; for example, a window 1136 tall gives height 1096
		// and Y -548.
		float contentY = -(GlobalConfig.WINDOW_SIZE_HEIGHT - 40f) * 0.5f;
		Vector2 position = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f, contentY);
		Vector2 size = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT - 40f);
		WebViewManager.instance.openUrl(url, position, size);
	}
	#endregion

}
