/*
 * Framed web view window. openWindow hides the close button, plays the open animation, then opens
 * the URL through WebViewManager at webview_frame's position and size. cb_close hides and closes
 * the view, plays the close animation, destroys the window and calls the delegate with null.
 */
using UnityEngine;
using System.Collections;

public class WebviewWindow : MonoBehaviour {
	public Animation window_anim;					// ウィンドウアニメーション
	public LHSimpleSprite webview_frame;			// Webviewを写す領域(のSprite)
	public LHButton button_close;					// 閉じるボタン

	////////////////////////////////////////////////////////////

	private WebViewManager.WebViewDelegate _delegate;

	////////////////////////////////////////////////////////////

	// ウィンドウを開く
	public IEnumerator openWindow(string url, WebViewManager.WebViewDelegate del) {
		button_close.setActive(false);

		// アニメーションを開始
		this.window_anim.Play("OpenWindow");
		while (this.window_anim.isPlaying) {
			yield return 0;
		}

		// 表示基準点とサイズを計算
		Vector2 centerPos = new Vector2(webview_frame.transform.position.x, webview_frame.transform.position.y);
		Vector2 size = new Vector2(webview_frame.sprite_default_size.x, webview_frame.sprite_default_size.y);

		_delegate = del;

		button_close.setActive(true);

		// Webviewを開く
		WebViewManager.instance.openUrl(url, centerPos, size, _delegate, true, false);
	}


	// 閉じるボタンがタップされた時のコールバック
	protected void cb_close() {
		button_close.setActive(false);
		WebViewManager.instance.hide();
		WebViewManager.instance.setClose();
		
		StartCoroutine(_closeWindow());
	}

	// ウィンドウを閉じる
	private IEnumerator _closeWindow() {

		// アニメーションを開始
		this.window_anim.Play("CloseWindow");
		while (this.window_anim.isPlaying) {
			yield return 0;
		}
		
		// Destroy takes effect at the end of the frame, so the lines below still run.
		Destroy(this.gameObject);

		WebViewManager.instance.closeView(0);

		if (_delegate != null) {
			_delegate(null);
		}
	}
}
