/*
 * Text input dialog. showWindow copies the options and shows either the single-line or the
 * multi-line panel with its default text and focus. It installs a length validator when max_length
 * is positive. The OK and cancel handlers pass the current text to the matching delegate and
 * destroy the window when auto-close is on. The validator strips non-digits for number-pad input,
 * truncates the text to max_length, and removes newlines and "[#" sequences.
 */
using UnityEngine;

public class TextFieldWindow : MonoBehaviour {
	public SpriteText txt_main;			// メインテキスト
	public UITextField text_field;		// 入力パネルのフィールド

	public SpriteText txt_sub;			// サブテキスト

	public UITextField single_field;	// １行入力の入力フィールド
	public UITextField multi_field;		// 複数行入力のフィールド

	public SpriteText txt_multi_input_description;	// 複数行入力説明テキスト
	public SpriteText txt_single_input_description;	// １行入力の入力欄テキスト

	public GameObject single_text;	// １行入力パネルのGameObject
	public GameObject multi_text;	// 複数行入力パネルのGameObject

	////////////////////////////////////////////////////////////

	private TextFieldManager.TextFieldDelegate _positive_del = null;
	private TextFieldManager.TextFieldDelegate _negative_del = null;

	private int  _max_length = 0;			// 入力可能文字数
	private bool _is_multi = false;			// 複数行入力かどうか
	private bool _is_auto_close = false;	// ウィンドウを自動で閉じるかどうか

	////////////////////////////////////////////////////////////

	// ウィンドウを表示する
	public void showWindow(bool isAutoClose, TextFieldOptions options) {
		_max_length = options.max_length;
		_is_multi = options.is_multi_line;
		_is_auto_close = isAutoClose;
		
		// テキスト設定
		txt_main.Text = options.main_text;
		txt_sub.Text  = options.sub_text;

		_positive_del = options.positive_delgate;
		_negative_del = options.negative_delgate;

		// Only text_field receives the keyboard type, and the validator checks text_field's type,
		// so number filtering follows this setting in both modes.
		text_field.type = options.keyboard_type;

		if (options.is_multi_line) {
			setMultiMode(options.default_text);
		}
		else {
			setSingleMode(options.default_text);
		}

		// アニメーションを開始
		showAnim();
	}

	// １行入力ウィンドウを表示する
	public void setSingleMode(string text) {
		multi_text.SetActive(false);
		single_text.SetActive(true);

		single_field.Text = text;

		UIManager.instance.FocusObject = single_field;

		if (_max_length > 0) {
			single_field.controlIsEnabled = true;
			single_field.GotFocus();
			// Single-line mode is also enabled and focused explicitly, but only when a limit is
			// set; multi-line mode only installs the validator.
			single_field.SetValidationDelegate(MaxLengthValidationDelegate);
		}
	}

	// 複数行入力ウィンドウを表示する
	private void setMultiMode(string text) {
		single_text.SetActive(false);
		multi_text.SetActive(true);

		multi_field.Text = text;

		UIManager.instance.FocusObject = multi_field;

		if (_max_length > 0) {
			multi_field.SetValidationDelegate(MaxLengthValidationDelegate);
		}
	}

	// ウインドウを表示をするアニメーション
	public void showAnim() {
	}

	// ＯＫボタンタップ時のコールバック
	private void touchPositive() {
		if (_positive_del != null) {
			string string_value = (_is_multi) ? txt_multi_input_description.text : txt_single_input_description.text;
			// Newlines are stripped before the value is written back to the description text and
			// handed to the delegate.
			string_value = string_value.Replace("\n", string.Empty);
			SpriteText sprite = (_is_multi) ? txt_multi_input_description : txt_single_input_description;
			sprite.Text = string_value;
			_positive_del(string_value);
		}

		if (_is_auto_close) {
			closeWindow();
		}
	}

	// キャンセルボタンタップ時のコールバック
	private void touchNegative() {
		if (_negative_del != null) { 
			_negative_del((_is_multi) ? txt_multi_input_description.text : txt_single_input_description.text);
		}

		if (_is_auto_close) {
			this.closeWindow();
		}
		else if (_negative_del == null) {
			this.closeWindow();
		}
	}

	// ウィンドウを閉じる
	public void closeWindow() {
		Destroy(this.gameObject);
	}

	// 文字数制限のバリデーションコールバック処理
	public string MaxLengthValidationDelegate(UITextField field, string text, ref int insertPos) {
		// 数値専用キーボードの場合は数値のバリデーションを行う
		if (text_field.type == TouchScreenKeyboardType.NumberPad) {
			int value = 0;
			// The text is rebuilt from its single digits only when the whole text fails to parse.
			// For example, "12a3" becomes "123", while a value that parses as a whole, such as
			// "-5", passes through unchanged.
			if (!int.TryParse(text, out value)) { 			// 数値変換エラー
				string convert_text = string.Empty;			// 変換したテキスト
				for (int i = 0; i < text.Length; i++) {
					string s = text[i].ToString();
					if (int.TryParse(s, out value)) { 		// 変換できたら文字列に追加する
						convert_text += text[i].ToString();
					}
				}
				text = convert_text;
			}
		}

		if (text.Length > _max_length) { 				// 文字数超えてたら最大文字数までに切る
			text = text.Substring(0, _max_length);
		}
		text = text.Replace("\n", string.Empty); 		// 改行文字削除
		text = text.Replace("[#", string.Empty); 		// 顔文字コード削除
		return text;
	}
}
