/*
 * Moves one float from `from` to `to` over `time` seconds of scaled game time. Play creates a
 * temporary GameObject whose empty MonoBehaviour hosts the coroutine. Each frame the coroutine
 * passes the curve value to the value delegate, then ends on exactly `to`, runs the end callback
 * and destroys the host.
 */
using System.Collections;
using UnityEngine;

// 値を時間（ゲーム時間）で from から to まで変化させる
public class TweenData
{
	public TweenType	type;
	public float		time;
	public float		from;
	public float		to;

	private TweenValueDelegate	_value_del;		// 毎フレームの値
	private TweenCurveDelegate	_curve;			// 変化の曲線
	private TweenEndCallback	_end_del;		// 終了時

	public TweenData(TweenType type, float time, float from, float to, TweenValueDelegate valueDel)
	{
		this.type = type;
		this.time = time;
		this.from = from;
		this.to = to;
		_value_del = valueDel;

		switch(type)
		{
		case TweenType.ANGLE:
			_curve = _linear;	// 角度は直線で補間
			break;
		}
	}

	public void Play(TweenEndCallback endDel)
	{
		_end_del = endDel;

		// 再生用のオブジェクト（終わったら消す）
		Runner runner = new GameObject("TweenData").AddComponent<Runner>();
		runner.StartCoroutine(_play(runner.gameObject));
	}

	private IEnumerator _play(GameObject runnerObj)
	{
		float elapsed = 0f;
		while(elapsed < time)
		{
			_value_del(_curve(elapsed, from, to - from, time));
			yield return 0;
			elapsed += Time.deltaTime;
		}
		_value_del(to);

		if(_end_del != null)
			_end_del(this);

		Object.Destroy(runnerObj);
	}

	// t:経過時間 b:開始値 c:変化量 d:全体時間
	private static float _linear(float t, float b, float c, float d)
	{
		// For example, halfway through a one-second tween from 0 to 90 (t 0.5, d 1, c 90, b 0)
		// gives 45.
		return c * t / d + b;
	}

	private class Runner : MonoBehaviour
	{
	}
}
