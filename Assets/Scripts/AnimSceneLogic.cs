/*
 * Plays a list of AnimData entries at the same time, each in its own coroutine, plus one end entry
 * whose length decides when endAnim runs. startAnimations caches the end entry's ParticleSystem,
 * launches every coroutine and schedules endAnim through Invoke. endAnim fires the callback stored
 * by setCallback and, when auto_destruct is set, destroys this object. getLifeTime supplies both
 * the wait inside each coroutine and that schedule, and isEndAnim polls the end entry's playing
 * state directly.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>アニメーションの管理【メイン】</summary>
public class AnimSceneLogic : MonoBehaviour {
	public AnimData[] anim_data;
	public AnimData end_data;

	private ParticleSystem _end_particle;
	private AnimCallBack _cb_finished;

	/// <summary>自動で最初から再生するようにするか</summary>
	public bool play_on_awake = true;
	/// <summary>アニメーションが終了した時に自身を削除するならtrue</summary>
	public bool auto_destruct = true;

	#region [本処理] Unity関数

	/// <summary>起動時</summary>
	private void Start() {
		if(play_on_awake){
			startAnimations();
		}
	}
	#endregion

	#region [本処理] プライベート関数
	//アニメーションを開始する
	public void startAnimations() {
		//終了時のアニメーション
		if (end_data != null && end_data.type == AnimData.AnimType.PARTICLE && end_data.obj != null) {
			_end_particle = end_data.obj.GetComponent<ParticleSystem>();
		}

		//他のアニメーション
		if (anim_data != null) {
			foreach (AnimData a in anim_data) {
				StartCoroutine(playCustomAnim(a));
			}
		}
		
		// Example: an end clip 2 s long with a delay of 0.5 s schedules endAnim at 2.5 s, the same
		// moment the end entry's coroutine finishes waiting.
		if (end_data.obj != null) {
			StartCoroutine(playCustomAnim(end_data));
			Invoke("endAnim", getLifeTime(end_data) + end_data.delay);
		} else {
			Invoke("endAnim", end_data.delay);
		}
	}
	/// <summary>
	/// Returns true when there is no end object, when the end clip is not playing, or when the
	/// cached particle is no longer alive; a particle end entry also counts as finished before
	/// startAnimations has cached its ParticleSystem.
	/// </summary>
	public bool isEndAnim() {
		bool result = false;
		if (end_data != null && end_data.obj != null) {
			switch (end_data.type) {
				case AnimData.AnimType.ANIM_CURVE:
					result = end_data.obj.animation.IsPlaying(end_data.anim_name);
					break;
				case AnimData.AnimType.PARTICLE:
					if (_end_particle != null) {
						result = _end_particle.IsAlive();
					}
					break;
			}
		}
		return !result;
	}

	//指定したアニメーションを実行する【CALL:開始時】
	private IEnumerator playCustomAnim(AnimData data) {
		// Entries without an object are skipped entirely, including their delay.
		if (data.obj == null) {
			yield break;
		}
		yield return new WaitForSeconds(data.delay);

		//アニメーションを実行
		GameObject tmp = null;
		switch (data.type) {
			case AnimData.AnimType.ANIM_CURVE:	//カーブアニメーションなら
				if (data.obj == null) {
					LHDebug.Log("---------is null:" + data.anim_name);
				}
				Animation anim = data.obj.animation;	//アニメーション生成
				if (anim == null || anim.GetClip(data.anim_name) == null) {
					yield break;						//アニメーションが取得できなければ終了
				}
				// While another clip is playing, CrossFade blends into the new clip instead of
				// cutting to it.
				if (anim.isPlaying) {
					//再生中ならクロスフェーダーで再生
					anim.CrossFade(data.anim_name);
				} else {
					//再生させる
					anim.Play(data.anim_name);
				}
				break;
			case AnimData.AnimType.PARTICLE:	//パーティクルなら
				// A particle plays from a new copy parented to target, or to this object when no
				// target is set, so data.obj itself is never played; the fallback writes
				// this.transform back into the shared AnimData.
				tmp = MonoBehaviour.Instantiate(data.obj) as GameObject;	//複製して再生
				if (data.target == null) {		//出現位置のオブジェクトがなければ、自分を対象に
					data.target = this.transform;
				}
				tmp.transform.parent = data.target;
				tmp.transform.localPosition = data.particle_pos;
				break;
		}

		//アニメーション終了待ち
		float animTime = getLifeTime(data);
		// A looping entry whose time is not positive is left running, and the coroutine ends
		// without stopping or destroying it.
		if (data.is_loop && animTime <= 0) {	//再生時間が0以下でループ再生なら
			yield break;
		}
		yield return new WaitForSeconds(animTime);

		//アニメーション終了時の処理
		switch (data.type) {
			case AnimData.AnimType.ANIM_CURVE:	//カーブアニメーションなら
				if (data != null) {
					// Looping clips never end on their own, so they are stopped once anim_time has
					// elapsed.
					if (data.is_loop) {		//ループ再生フラグが立っていたら
						data.obj.animation.Stop(data.anim_name);	//カーブアニメーションを終了
					}
					if (data.is_destroy) {	//消すべきデータなら
						Destroy(data.obj.gameObject);	//カーブアニメーションを含んでいるオブジェクトを削除
					}
				}
				break;
			case AnimData.AnimType.PARTICLE:	//パーティクルなら
				// Only the spawned copy is destroyed, never data.obj.
				if (tmp != null && data.is_destroy) {	//消すべきリソースなら
					Destroy(tmp.gameObject);	//コピーしたオブジェクトを削除
				}
				break;
		}
	}
	#endregion

	#region [本処理] パブリック関数
	//終了時処理
	public void setCallback(AnimCallBack cbFinished) {
		_cb_finished = cbFinished;
	}
	//終了時【CALL:終了時】
	public void endAnim() {
		if (_cb_finished != null) {
			_cb_finished();
		}
		if (auto_destruct) {
			Destroy(gameObject);					//オブジェクトを削除
		}
	}

	//指定したパーティクルの再生時間に、Delayなども含めた時間を返す
	public float getLifeTime(AnimData animData) {
		// Example: a particle with startLifetime 1, duration 2 and startDelay 0.5 gives 3.5; an
		// anim_time of 2 cuts this to min(3.5, 2) = 2, while an anim_time of 0 keeps 3.5. Except
		// when obj is null, the entry's delay is not included, and callers add it.
		if (animData == null) { return 0f; }
		if (animData.obj == null) { return animData.delay; }

		// Looping entries return anim_time as given, even when it is zero.
		if (animData.is_loop) { return animData.anim_time; }	//ループ再生なら指定時間

		float animTime = 0;
		switch (animData.type) {
			case AnimData.AnimType.ANIM_CURVE:	//カーブアニメーション時間を求める
				Animation anim = animData.obj.GetComponent<Animation>();
				if (anim != null && anim.GetClip(animData.anim_name) != null) {
					animTime = anim.GetClip(animData.anim_name).length;
				}
				break;
			case AnimData.AnimType.PARTICLE:	//パーティクルの再生時間を求める
				ParticleSystem particle = animData.obj.GetComponent<ParticleSystem>();
				if (particle != null) {
					animTime = particle.startLifetime + particle.duration + particle.startDelay;
				} else {
					// Without a ParticleSystem, the legacy ParticleEmitter's maxEnergy is used as
					// the length, and with neither component the length stays 0.
					ParticleEmitter emitter = animData.obj.GetComponent<ParticleEmitter>();
					if (emitter != null) {
						animTime = emitter.maxEnergy;
					}
				}
				break;
		}
		//手動でアニメーションで使いたい時間 = 0だったら自然時間
		if (animData.anim_time > 0) {
			animTime = Mathf.Min(animTime, animData.anim_time);
		}
		return animTime;
	}

	#endregion
}
