/*
 * Shows the player's level, gold, experience percent and stamina on texts and bars. setData writes
 * values at once. The two coroutines animate experience or stamina from the last shown value to a
 * target over bar_anim_time seconds. Both paths go through the private setters, which also record
 * the current values.
 */
using UnityEngine;
using System.Collections;

// ヘッダ（レベル・経験値・スタミナ・所持金）
public class HeaderManager : MonoBehaviour {
	public SpriteText		txt_level;		// レベル
	public SpriteText		txt_exp;		// 経験値(%)
	public UIProgressBar	exp_bar;		// 経験値バー
	public SpriteText		txt_stamina;	// スタミナ（現在/最大）
	public UIProgressBar	stamina_bar;	// スタミナバー
	public SpriteText		txt_gold;		// 所持金
	public LHButton[]		buttons = new LHButton[0];	// ヘッダのボタン

	public float			bar_anim_time = 0.5f;	// バーが伸び縮みする時間

	private int _cur_exp;
	private int _cur_stamina;
	private int _max_stamina;

	public void setData(NwSDataViewerStatusHeader data) {
		txt_level.Text = data.level.ToString();
		txt_gold.Text = data.detail.gold.ToString();
		_setExp(data.detail.exp_percentage);
		_setStamina(data.detail.stamina, data.detail.max_stamina);
	}

	// 通信後の最新化
	public void updateData(NwSDataViewerStatusHeader data) {
		setData(data);
	}

	// 経験値バーを目標値まで動かす
	public IEnumerator updateCurExp(int expPercentage) {
		int from = _cur_exp;
		float time = 0f;
		while (time < bar_anim_time) {
			// Moves in integer steps from the last value; e.g. 20 to 80 at 0.25 of 0.5 seconds
			// shows 20 + 30 = 50. Time is added after the yield, so the first frame shows the
			// start value.
			_setExp(from + (int)((expPercentage - from) * (time / bar_anim_time)));
			yield return 0;
			time += Time.deltaTime;
		}
		// Ends exactly on the target however the frames fall.
		_setExp(expPercentage);
	}

	// スタミナを目標値まで動かす（maxStamina が負なら最大値はそのまま）
	public IEnumerator updateCurStamina(int stamina, int maxStamina) {
		if (maxStamina >= 0) {
			_max_stamina = maxStamina;
		}
		int from = _cur_stamina;
		float time = 0f;
		while (time < bar_anim_time) {
			_setStamina(from + (int)((stamina - from) * (time / bar_anim_time)), _max_stamina);
			yield return 0;
			time += Time.deltaTime;
		}
		_setStamina(stamina, _max_stamina);
	}

	public void setActiveButtons(bool isActive) {
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].setActive(isActive);
		}
	}

	private void _setExp(int expPercentage) {
		_cur_exp = expPercentage;
		txt_exp.Text = expPercentage + "%";
		// e.g. 50 percent sets the bar to 0.5.
		exp_bar.Value = expPercentage / 100f;
	}

	private void _setStamina(int stamina, int maxStamina) {
		_cur_stamina = stamina;
		_max_stamina = maxStamina;
		txt_stamina.Text = stamina + "/" + maxStamina;
		// A zero or negative maximum gives an empty bar rather than dividing by zero.
		stamina_bar.Value = (maxStamina > 0) ? (float)stamina / maxStamina : 0f;
	}
}
