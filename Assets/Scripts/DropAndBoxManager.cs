/*
 * Builds a temporary tap list from strings, one button per non-empty entry, and reports the tapped
 * entry's array index to a delegate. Only one list exists at a time: setItems closes the previous
 * one, and a tap closes the list before calling back.
 */
using UnityEngine;

// 選択リスト（フィルター・ソートなど）の管理
public class DropAndBoxManager : MonoBehaviour {

	private const string ITEM_NAME_FORMAT = "DropItem_{0}";

	public static DropAndBoxManager instance { get; private set; }

	public Vector2 item_size = new Vector2(280f, 50f);	// 項目のサイズ

	////////////////////////////////////////////////////////////

	private GameObject _window;			// 選択リストのウィンドウ
	private DropAndBoxDelegate _del;
	private int _selected;

	////////////////////////////////////////////////////////////

	public void Awake() {
		instance = this;
	}

	// リスト内容のセット（項目を選ぶとその番号でコールバック）
	public void setItems(string[] items, DropAndBoxDelegate del, int cur_value = 0) {
		_close();

		_del = del;
		_selected = cur_value;

		_window = new GameObject("DropAndBox");
		_window.transform.parent = transform;
		// Raises the window from screen middle by half the list height; e.g. 4 items 50 high give
		// y = -480 + 100 = -380, with items stepping down by 50.
		_window.transform.localPosition = new Vector3(GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f, -GlobalConfig.WINDOW_SIZE_HEIGHT * 0.5f + items.Length * item_size.y * 0.5f, 0f);

		for (int i = 0; i < items.Length; i++) {
			if (string.IsNullOrEmpty(items[i])) {
				// An empty entry leaves a gap, but later entries keep their own index.
				continue;
			}

			var obj = new GameObject(string.Format(ITEM_NAME_FORMAT, i));
			obj.transform.parent = _window.transform;
			obj.transform.localPosition = new Vector3(0f, -item_size.y * i, 0f);
			obj.AddComponent<BoxCollider>().size = new Vector3(item_size.x, item_size.y, 1f);

			// Copied on each pass so each lambda reports its own entry instead of the shared loop
			// variable.
			int index = i;
			var button = obj.AddComponent<UIButton>();
			button.whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
			button.SetValueChangedDelegate((IUIObject o) => _pushItem(index));

			var textObj = new GameObject("Text");
			textObj.transform.parent = obj.transform;
			textObj.transform.localPosition = Vector3.zero;
			// 選択中の項目には印をつける
			textObj.AddComponent<SpriteText>().Text = (i == _selected) ? "* " + items[i] : items[i];
		}
	}

	////////////////////////////////////////////////////////////

	// 項目の選択：閉じてからコールバック
	private void _pushItem(int index) {
		_selected = index;
		// Kept locally because _close clears _del.
		DropAndBoxDelegate del = _del;
		_close();
		if (del != null) {
			del(_selected);
		}
	}

	private void _close() {
		if (_window != null) {
			Destroy(_window);
		}
		_window = null;
		_del = null;
	}
}
