/*
 * Declares serializable data containers for animations made of several parts. Anims groups AnimObj
 * clip entries and ParticleObj entries with a wait time and a random time. Each entry carries its
 * own delay, life time, sound type and destroy flag, and ParticleObj also has a position, a target
 * transform and a settable newObj slot.
 */
using System;
using UnityEngine;

/// <summary>
/// 複数パーツで構成されたアニメーションの管理クラス
/// </summary>
public class AnimObjects : MonoBehaviour {
	[Serializable]
	public class Anims {
		public AnimObj[] anims;
		public ParticleObj[] particles;
		public float wait_time;
		public float random_time;
	}

	[Serializable]
	public class AnimObj {
		public Animation obj;
		public string name;
		public float delay_time;
		public float life_time;
		public SoundManager.SeType se_type = SoundManager.SeType.None;
		public bool is_continue;
		public bool is_destroy;
	}

	[Serializable]
	public class ParticleObj {
		public GameObject obj;			// パーティクルの入ったProject上のオブジェクト
		public Transform target;		// パーティクルの出る場所のオブジェクト
		public Vector3 pos;				// パーティクルの出現させる座標
		public float delay_time;		// 再生させるまでの時間
		public float life_time;			// 破棄するまでの時間
		public SoundManager.SeType se_type = SoundManager.SeType.None;
		public bool is_destroy;			// ゲーム中に残さないならtrue

		public GameObject newObj { get; set; }	// 再生用
	}
}
