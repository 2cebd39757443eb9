/*
 * Shows one transition effect object and runs callbacks around it. create shows it, waits the
 * effect time, calls back and marks the opening part done. release waits for that mark, waits
 * again, hides the object and calls back, while absoluteRelease skips the first wait. A negative
 * time means default_effect_time.
 */
using UnityEngine;
using System.Collections;

// 画面遷移時のロード演出の管理
public class LoadEffectManager : MonoBehaviour {

	public enum EffectType {
		DEFAULT,
		BLACK_OUT,
		WHITE_OUT,
		FADE,
		STATUS_EFFECT,
		RAID_UI_TRANSITION,
		WIPE_SINGLE,
		Normal_1_1,
		CUSTOM,

		// 別名
		WHITEOUT = WHITE_OUT,
		Fade = FADE,
		FALD = FADE,
	}

	public static LoadEffectManager instance { get; private set; }

	public float default_effect_time = 0.5f;	// 演出時間のデフォルト

	////////////////////////////////////////////////////////////

	private GameObject _effect;				// 演出中に表示するオブジェクト
	private EffectType _type;
	private bool _is_anim_finished = true;	// 開始演出が終わったかどうか

	////////////////////////////////////////////////////////////

	public void Awake() {
		instance = this;

		_effect = new GameObject("LoadEffect");
		_effect.transform.parent = transform;
		_effect.SetActive(false);
	}

	// 演出開始（終わったらコールバック）
	public void create(DefaultCallback del = null, float time = -1f) {
		create(EffectType.DEFAULT, del, time);
	}

	public void create(EffectType type, DefaultCallback del = null, float time = -1f) {
		_type = type;
		_is_anim_finished = false;
		_effect.SetActive(true);

		StartCoroutine(_create(del, _getTime(time)));
	}

	// 演出終了（開始演出が終わるのを待ってから）
	public void release(DefaultCallback del = null, float time = -1f) {
		StartCoroutine(_release(del, _getTime(time), true));
	}

	// 演出終了（開始演出を待たない）
	public void absoluteRelease(DefaultCallback del = null, float time = -1f) {
		StartCoroutine(_release(del, _getTime(time), false));
	}

	////////////////////////////////////////////////////////////

	private IEnumerator _create(DefaultCallback del, float time) {
		yield return new WaitForSeconds(time);

		if (del != null) {
			del();
		}
		_is_anim_finished = true;
	}

	private IEnumerator _release(DefaultCallback del, float time, bool isWait) {
		// 前の演出が終わるまで待つ
		while (isWait && !_is_anim_finished) {
			yield return 0;
		}

		// 演出中なら消える時間を待つ
		if (_effect.activeSelf) {
			yield return new WaitForSeconds(time);
			_effect.SetActive(false);
		}
		// Set here too, so absoluteRelease marks the effect done even while the opening wait is
		// still running.
		_is_anim_finished = true;

		if (del != null) {
			del();
		}
	}

	private float _getTime(float time) {
		return (time < 0f) ? default_effect_time : time;
	}
}
