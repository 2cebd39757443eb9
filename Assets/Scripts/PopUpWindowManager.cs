/*
 * Shows one popup at a time under this object, with either a single OK button or a yes/no pair,
 * reachable through the static Instance that Awake sets. Opening a popup destroys any open one and
 * builds the text and buttons. It then applies the given or default sizes and the button labels,
 * so the layout follows the window size. Callbacks are stored separately through setCallback and
 * survive reopening. A button tap clears both callbacks, closes the window and only then runs the
 * chosen callback.
 */
using UnityEngine;

// 汎用ポップアップ（OKボタン1つ／はい・いいえボタン2つ）の管理
public class PopUpWindowManager : MonoBehaviour {

	/// <summary>
	/// Holds the last instance whose Awake ran, and is null before any has run.
	/// </summary>
	public static PopUpWindowManager Instance { get; private set; }

	// デフォルトサイズ
	public Vector2 default_window_size = new Vector2(300, 200);
	public Vector2 default_button_size = new Vector2(100, 50);
	public Vector2 default_button_offset = new Vector2(10, 10);

	////////////////////////////////////////////////////////////

	private GameObject _window;			// ウィンドウ
	private SpriteText _popup_text;		// メッセージ
	private GameObject _positive_obj;	// 肯定ボタン（OK／はい）
	private GameObject _negative_obj;	// 否定ボタン（いいえ）

	/// <summary>
	/// Opening a window does not clear these; only a button tap does, so setCallback works whether
	/// it is called before or after singleButtonPopup or doubleButtonPopup.
	/// </summary>
	private DefaultCallback _positive_del;
	private DefaultCallback _negative_del;

	private Vector2 _window_size;
	private Vector2 _button_size;
	private Vector2 _button_offset;

	////////////////////////////////////////////////////////////

	public void Awake() {
		Instance = this;
	}

	// OKボタン1つのポップアップ
	public void singleButtonPopup(string text, bool isBlackBoard = true, Vector2 windowSize = new Vector2(), Vector2 buttonSize = new Vector2()) {
		_createWindow(text, isBlackBoard, false);
		// Must follow _createWindow, because sizing, collider sizes, layout and labels all need
		// the new text and button objects and skip their work while no window exists.
		setSize(windowSize, buttonSize);
		setButtonText(TextManager.getText("common_button_ok"));
	}

	// はい・いいえボタン2つのポップアップ
	public void doubleButtonPopup(string text, bool isBlackBoard = true, Vector2 windowSize = new Vector2(), Vector2 buttonSize = new Vector2()) {
		_createWindow(text, isBlackBoard, true);
		setSize(windowSize, buttonSize);
		setButtonText(TextManager.getText("common_button_yes"), TextManager.getText("common_button_no"));
	}

	// ボタン押下時のコールバック
	public void setCallback(DefaultCallback positiveDel, DefaultCallback negativeDel = null) {
		_positive_del = positiveDel;
		_negative_del = negativeDel;
	}

	// ボタンのテキスト
	public void setButtonText(string positiveText, string negativeText = null) {
		// With no open window the labels are dropped. A null or empty negative label leaves the no
		// button's text as it was.
		if (_window == null) return;

		_positive_obj.GetComponentInChildren<SpriteText>().Text = positiveText;
		if (_negative_obj != null && !string.IsNullOrEmpty(negativeText)) {
			_negative_obj.GetComponentInChildren<SpriteText>().Text = negativeText;
		}
	}

	// ウィンドウとボタンのサイズ（ゼロならデフォルト）
	public void setSize(Vector2 windowSize = new Vector2(), Vector2 buttonSize = new Vector2()) {
		// A zero vector selects the default. For example, new Vector2() gives 300 by 200 with the
		// inspector defaults, so text wraps at 90 percent of the width, 270.
		_window_size = (windowSize == Vector2.zero) ? default_window_size : windowSize;
		if (_popup_text != null) {
			_popup_text.maxWidth = _window_size.x * 0.9f;
		}
		setButtonSize((buttonSize == Vector2.zero) ? default_button_size : buttonSize);
	}

	// ボタンのサイズ
	public void setButtonSize(Vector2 size) {
		// The size is stored even without a window, but colliders and layout change only while one
		// is open, and the next popup's setSize overwrites it.
		_button_size = size;
		if (_window == null) return;

		_positive_obj.GetComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1f);
		if (_negative_obj != null) {
			_negative_obj.GetComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1f);
		}
		_layoutButtons();
	}

	// ボタンの位置のオフセット
	public void setButtonOffset(Vector2 offset) {
		// _createWindow resets the offset to default_button_offset, so a custom offset has to be
		// set after the popup is opened.
		_button_offset = offset;
		_layoutButtons();
	}

	// ウィンドウを閉じる
	public void windowDestroy(DefaultCallback del) {
		// Closes without clearing the stored button callbacks and runs only the callback passed
		// here.
		_closeWindow();
		if (del != null) {
			del();
		}
	}

	////////////////////////////////////////////////////////////

	// ウィンドウの生成（開いているものは閉じる）
	private void _createWindow(string text, bool isBlackBoard, bool isDouble) {
		_closeWindow();

		// コールバックは開く前に設定されることもあるので、ここでは消さない（押した時に消す）
		_button_offset = default_button_offset;

		_window = new GameObject("PopUpWindow");
		_window.transform.parent = transform;
		// Puts the window half the screen width right of and half the screen height below this
		// object's origin.
		_window.transform.localPosition = new Vector3(GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f, -GlobalConfig.WINDOW_SIZE_HEIGHT * 0.5f, 0f);

		if (isBlackBoard) {
			var board = new GameObject("BlackBoard");
			board.transform.parent = _window.transform;
			board.transform.localPosition = new Vector3(0f, 0f, 1f);
			// 背面へのタッチを遮る
			board.AddComponent<BoxCollider>().size = new Vector3(GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT, 1f);
		}

		var textObj = new GameObject("PopupText");
		textObj.transform.parent = _window.transform;
		textObj.transform.localPosition = Vector3.zero;
		_popup_text = textObj.AddComponent<SpriteText>();
		_popup_text.Text = text;

		if (isDouble) {
			_positive_obj = _createButton("PopupYes", _touchPositive);
			_negative_obj = _createButton("PopupNo", _touchNegative);
		} else {
			_positive_obj = _createButton("PopupOk", _touchPositive);
			_negative_obj = null;
		}
	}

	// ボタンの生成
	private GameObject _createButton(string objName, EZValueChangedDelegate del) {
		var obj = new GameObject(objName);
		obj.transform.parent = _window.transform;
		// The collider starts at its default size; setButtonSize later sets it to the button size.
		obj.AddComponent<BoxCollider>();

		var button = obj.AddComponent<UIButton>();
		button.whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
		button.SetValueChangedDelegate(del);

		var textObj = new GameObject("Text");
		textObj.transform.parent = obj.transform;
		textObj.transform.localPosition = Vector3.zero;
		textObj.AddComponent<SpriteText>();
		return obj;
	}

	// ボタンの配置（ウィンドウ下端から）
	private void _layoutButtons() {
		if (_window == null) return;

		// Buttons sit at the bottom of the window. With the defaults (window 300x200, button
		// 100x50, offset 10,10), y is -100 + 25 + 10 = -65. One button sits at x 0; two buttons
		// sit at x -60 and 60.
		float y = -_window_size.y * 0.5f + _button_size.y * 0.5f + _button_offset.y;
		if (_negative_obj == null) {
			_positive_obj.transform.localPosition = new Vector3(0f, y, 0f);
		} else {
			_positive_obj.transform.localPosition = new Vector3(-_button_size.x * 0.5f - _button_offset.x, y, 0f);
			_negative_obj.transform.localPosition = new Vector3(_button_size.x * 0.5f + _button_offset.x, y, 0f);
		}
	}

	private void _closeWindow() {
		if (_window != null) {
			// Unity's Destroy takes effect later in the frame. The fields are nulled at once, so a
			// new window can be built right away, even from inside a callback.
			Destroy(_window);
		}
		_window = null;
		_popup_text = null;
		_positive_obj = null;
		_negative_obj = null;
	}

	// 肯定ボタン押下：ウィンドウを閉じてからコールバック（コールバック内で次のポップアップを開けるように）
	private void _touchPositive(IUIObject obj) {
		// The callback is copied before both callbacks are cleared, so it can set new callbacks
		// and open the next popup without those being wiped.
		DefaultCallback del = _positive_del;
		_positive_del = null;
		_negative_del = null;
		_closeWindow();
		if (del != null) {
			del();
		}
	}

	// 否定ボタン押下
	private void _touchNegative(IUIObject obj) {
		DefaultCallback del = _negative_del;
		_positive_del = null;
		_negative_del = null;
		_closeWindow();
		if (del != null) {
			del();
		}
	}
}
