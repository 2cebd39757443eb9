/*
 * Screen transition overlay driven by two calls. exec fades black_board in with black or white
 * depending on the type, runs its callback and marks completion. loadingFinished waits for that
 * mark, fades back out with the same color, restores touch input, calls its callback and destroys
 * the object. Touch stays disabled from the start of exec until the fade-out ends.
 */
using UnityEngine;
using System.Collections;

public class LoadEffect : MonoBehaviour {
	private bool _is_anim_finished = false;
	private LoadEffectManager.EffectType _type;

	public LHSimpleSprite black_board;
	
	// エフェクトを実行できるようにする
	public IEnumerator exec(LoadEffectManager.EffectType type, DefaultCallback del, float time) {
		_is_anim_finished = false;
		_type = type;

		// Sets the static flag that every TouchManager's Update reads, so all touch handling stops
		// until loadingFinished sets it back.
		TouchManager.is_touch_enabled = false;

		// タイプによって挙動が違う
		switch (this._type) {
			case LoadEffectManager.EffectType.DEFAULT:
				// 前処理
				yield return StartCoroutine(_blackIn(time));

				break;

			case LoadEffectManager.EffectType.BLACK_OUT:
				// 前処理
				yield return StartCoroutine(_blackIn(time));

				break;
				
			case LoadEffectManager.EffectType.WHITE_OUT:
				// 前処理
				yield return StartCoroutine(_whiteIn(time));

				break;

			default:
				// 前処理
				yield return StartCoroutine(_blackIn(time));

				break;
		}
		
		if (del != null) {
			del();
		}
		
		_is_anim_finished = true;
	}

	
	// エフェクトを消滅させる
	public IEnumerator loadingFinished(DefaultCallback del, float time) {
		// 前のエフェクトの処理が終わるまで待つ
		while (!_is_anim_finished) {
			yield return 0;
		}

		// タイプによって挙動が違う
		switch (this._type) {
			// exec stored _type, so DEFAULT, BLACK_OUT and any other value fade out in black, and
			// only WHITE_OUT fades out in white.
			case LoadEffectManager.EffectType.DEFAULT:
				// 後処理
				yield return StartCoroutine(_blackOut(time));
				break;


			case LoadEffectManager.EffectType.BLACK_OUT:
				// 後処理
				yield return StartCoroutine(_blackOut(time));
				break;
				
			case LoadEffectManager.EffectType.WHITE_OUT:
				// 後処理
				yield return StartCoroutine(_whiteOut(time));
				break;

			default:
				// 後処理
				yield return StartCoroutine(_blackOut(time));
				break;
		}

		TouchManager.is_touch_enabled = true;

		if (del != null) {
			del();
		}
		
		Destroy(gameObject);
	}
	
	
	////////////////////////////////////////////////////////////////
	
	// 呼ばれたときに黒がフェードインしてくる
	private IEnumerator _blackIn(float time) {
		yield return StartCoroutine(AnimeManager.instance.FadeIn(this.black_board, time, Color.black, false));
	}

	// 読み終わったら黒がフェードアウト
	private IEnumerator _blackOut(float time)
	{
		yield return StartCoroutine(AnimeManager.instance.FadeOut(this.black_board, time, Color.black, false));
	}

	// 呼ばれたときに白がフェードインしてくる
	private IEnumerator _whiteIn(float time) {
		yield return StartCoroutine(AnimeManager.instance.FadeIn(this.black_board, time, Color.white, false));
	}
	
	// 読み終わったら白がフェードアウト
	private IEnumerator _whiteOut(float time) {
		yield return StartCoroutine(AnimeManager.instance.FadeOut(this.black_board, time, Color.white, false));
	}
}
