/*
 * Represents one row of the drop list. setData fills in the text, id and push delegate, and
 * setSelected shows or hides the check mark. The press and release callbacks registered in Start
 * swap the highlight colors while a finger is down.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {
	public UIListItemContainer item_container;	// リストの項目

	public LHButton list_button;		// リスト項目のボタンコンポーネント
	public SpriteText list_text;		// リスト項目のテキストコンポーネント
	
	public LHSpriteManager list_label;	// リスト項目のラベルスプライト
	public LHSpriteManager check_mark;	// リスト項目のチェックマークスプライト

	public Color push_text_color;		// ボタンタップ時のテキスト色

	////////////////////////////////////////////////////////////
	
	public void Start () {
		// コールバックのセット
		list_button.setPressDelegate(cb_press);
		list_button.setReleaseDelegate(cb_release);

		// スプライトの初期化
		list_button.gameObject.GetComponent<LHSpriteManager>().SetMulColor(Color.clear, true);
		list_text.SetColor(push_text_color);
		list_label.SetColor(Color.clear);
	}

	// 項目の生成
	public void setData(string message, int index, LHButton.PushDelegate del) {
		// メッセージをテキストコンポーネントに設定
		list_text.Text       = message;
		list_button.id       = index;
		list_button.setPushDelegate(del);

		// The button's own renderer is switched off again after every state change, so the button
		// itself never appears.
		list_button.renderer.enabled = false;
	}

	// 選択したかどうか
	public void setSelected(bool isSelected = false) {
		// 非表示にする
		if (!isSelected) {
			list_label.SetMulColor(Color.clear, true);
			check_mark.SetMulColor(Color.clear, true);
		}
		// 表示する
		else {
			// Selecting only reveals the check mark; the label keeps whatever color press or
			// release last gave it.
			check_mark.SetMulColor(Color.white, true);
		}
		
		list_button.renderer.enabled = false;
	}

	// タップ時
	protected void cb_press(LHButton button) {
		list_label.SetMulColor(Color.white, true);
		list_text.SetColor(Color.white);
		check_mark.setAnim(0, 1);

		list_button.renderer.enabled = false;
	}
	
	// 離したとき
	protected void cb_release(LHButton button) {
		list_label.SetMulColor(Color.clear, true);
		list_text.SetColor(push_text_color);
		check_mark.setAnim(0, 0);

		list_button.renderer.enabled = false;
	}
}
