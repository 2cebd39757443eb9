/*
 * Shows a numeric badge: update hides it for counts of zero or less, and otherwise setData writes
 * the number and stretches the sliced frame according to the digit count.
 */
using UnityEngine;

public class Badge : MonoBehaviour {
	public LHSpriteManager frame;	// バッジ枠
	public SpriteText num_text;		// 数値のテキストオブジェクト

	///////////////////////////////////////////////////////////////

	// バッジの数値設定
	public void setData(int num) {

		if (num <= 0) {
			return;
		}

		float digits = num.ToString().Length;

		num_text.Text = num.ToString();

		if (digits > 1) {
			// For 3 digits the width is default + (1 * 6) + 3, which is the default width plus 9.
			float frameSize = frame.sprite_default_size.x + ((digits - 2) * 6) + 3;
			frame.SetSlicedSize(frameSize, frame.sprite_default_size.y);
		}
	}

	// バッジの更新
	public void update(int num) {
		// 表示非表示
		this.gameObject.SetActive(num > 0);

		// データの更新
		if (num > 0) {
			this.setData(num);
		}
	}
}
