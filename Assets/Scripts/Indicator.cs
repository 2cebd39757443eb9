/*
 * Shows a loading spinner. Awake lays the anims out evenly on a circle. playAnim starts a
 * coroutine that shows the spinner, the label and the blocking board, then replays one element's
 * animation in turn every space_time seconds. pauseAnim clears _is_active, so the loop exits and
 * hides them again.
 */
using UnityEngine;
using System.Collections;

public class Indicator : MonoBehaviour {
	public Animation[] anims;

	public GameObject indicators;	// くるくる
	public GameObject now_loading;	// Now Loading文字
	public GameObject block_board;	// 透明なやつ

	public float radius;			// 円の半径
	public float space_time;		// 円の進む速度

	////////////////////////////////////////////////////////////
	
	private int _indicator_num;	// インジケーターの要素数

	private bool _is_active;	// 再生判定
	
	private float _cur_time;	// 現在待っている時間
	private int _active_index;	// アクティブになった要素番号

	////////////////////////////////////////////////////////////
	
	public void Awake () {
		this._setActive(false);

		// インジケーターをくるくるさせて
		this._indicator_num = anims.Length;
		for (int i = 0; i < _indicator_num; i++) {
			// Element i sits at angle -2πi/n, which runs clockwise. With 8 elements, element 2 is
			// at -π/2, directly below the center, and is rotated by 90 degrees.
			float angle = (float)i / (float)_indicator_num * Mathf.PI * -2;

			this.anims[i].transform.localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * this.radius;
			this.anims[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ((float)i / (float)_indicator_num) * 360));
		}
	}

	// アニメーション再生
	public void playAnim() {
		// Returns while the loop is already running, so only one coroutine drives it.
		if (_indicator_num <= 0 || _is_active) {
			return;
		}

		StartCoroutine(_playAnim());
	}

	// アニメーション停止
	public void pauseAnim() {
		_is_active = false;
	}

	
	// アニメーションの再生
	private IEnumerator _playAnim() {
		// インジケーターのアクティブを入れる
		_setActive(true);

		_is_active = true;
		while (_is_active) {
			if (_cur_time > space_time) {
				// 次の要素に行く
				_active_index = (_active_index + 1 < _indicator_num) ? _active_index + 1 : 0;

				// 現在の位置が再生中だったら止める
				if (anims[_active_index].isPlaying) {
					anims[_active_index].Stop();
				}

				// 当該オブジェクトをアニメーションさせる
				anims[_active_index].Play();

				// Subtracting instead of resetting keeps the leftover time, so the next step is
				// measured from when this one was due.
				_cur_time -= space_time;
			}

			yield return new WaitForFixedUpdate();
			
			_cur_time += Time.deltaTime;
		}

		// インジケーターのアクティブを外す
		_setActive(false);
	}


	// アクティブ判定
	private void _setActive(bool enabled) {
		indicators.SetActive(enabled);
		now_loading.SetActive(enabled);
		block_board.SetActive(enabled);
	}
}
