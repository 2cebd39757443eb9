/*
 * Single access point for web view windows. Awake publishes the instance, and open closes any
 * active web view before cloning base_window and running its open coroutine on this manager.
 */
using UnityEngine;

public class WebviewWindowManager : MonoBehaviour {
	public WebviewWindow base_window;

	private WebviewWindow _window;

	// インスタンス化
	public static WebviewWindowManager instance { get; private set; }

	// 開いているかどうか
	public bool is_active { get { return _window != null; } }

	////////////////////////////////////////////////////////////

	public void Awake() {
		instance = this;
	}

	// ウィンドウを開く
	public void open(string url, WebViewManager.WebViewDelegate del = null) {
		if (WebViewManager.instance.is_active) {
			WebViewManager.instance.closeView(0);
		}

		_window = Instantiate (base_window) as WebviewWindow;
		StartCoroutine(_window.openWindow(url, del));
    }
}
