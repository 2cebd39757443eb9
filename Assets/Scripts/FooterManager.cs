/*
 * Builds a row of footer buttons once in Awake, one per key in MENU_KEYS, and hides the row until
 * show is called. Each key names the button object, picks its label text and is passed to
 * SceneManager.startTopConnect when tapped. Two flags are combined: one blocks buttons during
 * effects, one marks the row as behind a local popup. Buttons work only when both flags are off.
 */
using UnityEngine;

///<summary>
/// フッターメニュー管理
/// </summary>
public class FooterManager : MonoBehaviour {

	// メニューの遷移先（SceneManager.startTopConnectのキー）
	private static readonly string[] MENU_KEYS = {
		"MyPage",
		"QuestFooter",
		"RaidList",
		"PvPList",
		"Guild",
		"Gacha",
		"Shop",
		"Inventory",
		"Deck",
		"Job",
		"Favorite",
		"Status",
		"Present",
		"Storage",
		"Award",
		"Album",
		"Ranking",
		"Invite",
		"Help",
		"Option",
	};

	private const string BUTTON_NAME_FORMAT = "Footer_{0}";
	private const string TEXT_KEY_FORMAT = "footer_{0}";

	public static FooterManager instance { get; private set; }

	public float footer_height = 80f;		// フッターの高さ
	public float button_width = 64f;		// ボタンの横幅

	////////////////////////////////////////////////////////////

	private GameObject _footer;				// フッター
	private UIButton[] _buttons;
	private bool _is_block = false;			// 演出中などで押せない
	private bool _is_back = false;			// ローカルポップアップの後ろにいる

	////////////////////////////////////////////////////////////

	public void Awake() {
		instance = this;
		_createMenu();
		_footer.SetActive(false);
	}

	public void show() {
		_footer.SetActive(true);
	}

	public void hide() {
		_footer.SetActive(false);
	}

	public void block() {
		_is_block = true;
		_updateButtons();
	}

	public void unBlock() {
		_is_block = false;
		_updateButtons();
	}

	// ローカルポップアップの後ろに回す
	public void setBackMode() {
		_is_back = true;
		_updateButtons();
	}

	// 前面に戻す
	public void setFrontMode() {
		_is_back = false;
		_updateButtons();
	}

	////////////////////////////////////////////////////////////

	// メニューボタンの生成
	private void _createMenu() {
		_footer = new GameObject("Footer");
		_footer.transform.parent = transform;
		// Centers the row on the bottom strip; with height 80 the footer sits at y = -960 + 40 =
		// -920.
		_footer.transform.localPosition = new Vector3(0f, -GlobalConfig.WINDOW_SIZE_HEIGHT + footer_height * 0.5f, 0f);

		_buttons = new UIButton[MENU_KEYS.Length];
		for (int i = 0; i < MENU_KEYS.Length; i++) {
			// Declared inside the loop body, so each button's lambda keeps its own key.
			string key = MENU_KEYS[i];

			var obj = new GameObject(string.Format(BUTTON_NAME_FORMAT, key));
			obj.transform.parent = _footer.transform;
			// Buttons line up left to right in key order; e.g. width 64 puts index 0 at x = 32 and
			// index 2 at x = 160.
			obj.transform.localPosition = new Vector3(button_width * (i + 0.5f), 0f, 0f);
			obj.AddComponent<BoxCollider>().size = new Vector3(button_width, footer_height, 1f);

			var button = obj.AddComponent<UIButton>();
			button.whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
			button.SetValueChangedDelegate((IUIObject o) => _pushMenu(key));
			_buttons[i] = button;

			var textObj = new GameObject("Text");
			textObj.transform.parent = obj.transform;
			textObj.transform.localPosition = Vector3.zero;
			// e.g. "QuestFooter" reads the text key "footer_questfooter".
			textObj.AddComponent<SpriteText>().Text = TextManager.getText(string.Format(TEXT_KEY_FORMAT, key.ToLower()));
		}
	}

	private void _updateButtons() {
		foreach (UIButton button in _buttons) {
			button.controlIsEnabled = !(_is_block || _is_back);
		}
	}

	// メニュー押下で各画面へ
	private void _pushMenu(string key) {
		// A tap that still arrives while blocked or behind a popup is dropped here as well.
		if (_is_block || _is_back) {
			return;
		}
		SceneManager.instance.startTopConnect(key);
	}
}
