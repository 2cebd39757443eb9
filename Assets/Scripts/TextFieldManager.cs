/*
 * Shows one text input window at a time in the middle of the screen through the static Instance,
 * with its settings carried in TextFieldOptions. showWindow closes any open window and builds a
 * new one whose single-line and multi-line fields and labels are wired into a TextFieldWindow,
 * then hands the options to it. TextFieldInput, on the same object, accepts typed text, applies
 * the length limit through the window's validator and sends touchPositive as if OK had been
 * pressed.
 */
using UnityEngine;

// 文字入力ウィンドウの管理
public class TextFieldManager : MonoBehaviour {

	public delegate void TextFieldDelegate(string text);

	public static TextFieldManager Instance { get; private set; }

	public int greeting_max_length = 50;	// 挨拶の入力可能文字数

	////////////////////////////////////////////////////////////

	private TextFieldWindow _window;

	////////////////////////////////////////////////////////////

	public void Awake() {
		Instance = this;
	}

	// 入力ウィンドウを表示する
	public void showWindow(bool isAutoClose, TextFieldOptions options) {
		closeWindow();
		// The length limit goes to TextFieldInput when the window is created, and the full options
		// reach the window itself just after.
		_window = _createWindow(options.max_length);
		_window.showWindow(isAutoClose, options);
	}

	// 挨拶の入力ウィンドウを表示する
	//   通常: 入力後に相手(userId)へ挨拶を送り、成功したらコールバック
	//   レイド: id は残り挨拶回数、入力した文字をそのままコールバック（送信は呼び出し側）
	public void showGreetingWindow(string title, long id, TextFieldDelegate del, TextFieldDelegate negativeDel = null, bool isRaid = false) {
		TextFieldOptions options;
		if (isRaid) {
			// Raid mode shows the remaining greeting count (id) as sub text and passes the typed
			// text straight to del without sending anything.
			options = new TextFieldOptions(title, false, greeting_max_length, del, KeyboardType.DEFAULT, string.Empty, id.ToString(), negativeDel);
			showWindow(false, options);
			return;
		}

		// Normal mode makes OK send the greeting to user id. The window closes and del receives
		// the text only when the send succeeds.
		options = new TextFieldOptions(title, false, greeting_max_length, (string text) => {
			NwGreetAction cmd = NetworkManager.instance.getNwGreetAction();
			cmd.setCallBack(() => {
				closeWindow();
				if (del != null) {
					del(text);
				}
			}, (NetworkManager.NetworkError err) => {});
			cmd.execCmd(id, text);
		}, KeyboardType.DEFAULT, string.Empty, string.Empty, negativeDel);
		showWindow(false, options);
	}

	// ウィンドウを閉じる
	public void closeWindow() {
		if (_window != null) {
			// The reference is dropped even when no window existed, so the next showWindow always
			// starts fresh.
			_window.closeWindow();
		}
		_window = null;
	}

	////////////////////////////////////////////////////////////

	// 入力ウィンドウの生成
	private TextFieldWindow _createWindow(int maxLength) {
		var obj = _createObj(transform, "TextFieldWindow");
		obj.transform.localPosition = new Vector3(GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f, -GlobalConfig.WINDOW_SIZE_HEIGHT * 0.5f, 0f);

		var window = obj.AddComponent<TextFieldWindow>();
		window.txt_main = _createObj(obj.transform, "MainText").AddComponent<SpriteText>();
		window.txt_sub = _createObj(obj.transform, "SubText").AddComponent<SpriteText>();

		window.single_text = _createObj(obj.transform, "SingleText");
		window.single_field = _createObj(window.single_text.transform, "SingleField").AddComponent<UITextField>();
		window.txt_single_input_description = _createObj(window.single_field.transform, "InputText").AddComponent<SpriteText>();

		window.multi_text = _createObj(obj.transform, "MultiText");
		window.multi_field = _createObj(window.multi_text.transform, "MultiField").AddComponent<UITextField>();
		window.txt_multi_input_description = _createObj(window.multi_field.transform, "InputText").AddComponent<SpriteText>();

		// The single-line field is the starting field. TextFieldInput later picks the field by
		// whether multi_text is active.
		window.text_field = window.single_field;

		// Receives the same limit the options carry; 0 turns the length check off in
		// TextFieldInput.
		obj.AddComponent<TextFieldInput>().max_length = maxLength;
		return window;
	}

	private GameObject _createObj(Transform parent, string objName) {
		var obj = new GameObject(objName);
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		return obj;
	}
}

// 入力ウィンドウのオプション
public class TextFieldOptions {
	public string main_text;
	public string sub_text;
	public string default_text;
	public bool is_multi_line;
	public int max_length;
	public TouchScreenKeyboardType keyboard_type;
	public TextFieldManager.TextFieldDelegate positive_delgate;
	public TextFieldManager.TextFieldDelegate negative_delgate;

	public TextFieldOptions(string mainText, bool isMultiLine, int maxLength, TextFieldManager.TextFieldDelegate positiveDel,
	                        KeyboardType keyboardType = KeyboardType.DEFAULT, string defaultText = "", string subText = "",
	                        TextFieldManager.TextFieldDelegate negativeDel = null) {
		main_text = mainText;
		is_multi_line = isMultiLine;
		max_length = maxLength;
		positive_delgate = positiveDel;
		// NUMBER maps to NumberPad; every other value gives default(TouchScreenKeyboardType),
		// which is Default.
		keyboard_type = _getKeyboardType(keyboardType);
		default_text = defaultText;
		sub_text = subText;
		negative_delgate = negativeDel;
	}

	// ネイティブキーボードの種類
	private static TouchScreenKeyboardType _getKeyboardType(KeyboardType type) {
		switch (type) {
			case KeyboardType.NUMBER:
				return TouchScreenKeyboardType.NumberPad;
			default:
				return default(TouchScreenKeyboardType);
		}
	}
}

// キーボード入力の受け口：入力文字を確定してOKボタンを押したのと同じ処理をする
public class TextFieldInput : MonoBehaviour {
	public int max_length;	// 入力可能文字数（0なら制限なし）

	public void input(string text) {
		var window = GetComponent<TextFieldWindow>();
		// Whether the multi-line group is active decides which field and label receive the text.
		bool isMulti = window.multi_text.activeSelf;
		UITextField field = isMulti ? window.multi_field : window.single_field;
		SpriteText inputText = isMulti ? window.txt_multi_input_description : window.txt_single_input_description;

		// 入力欄の文字数制限を通す
		int insertPos = text.Length;
		if (max_length > 0) {
			text = window.MaxLengthValidationDelegate(field, text, ref insertPos);
		}
		field.Text = text;
		inputText.Text = text;

		// OKボタン
		gameObject.SendMessage("touchPositive");
	}
}
