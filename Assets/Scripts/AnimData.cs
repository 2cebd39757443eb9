/*
 * Holds one serializable animation step, which is either an Animation clip or a particle object,
 * together with its delay, time limit, loop and destroy flags. Clone builds a new instance with
 * every field copied, so obj and target still point at the same scene objects.
 */
using System;
using UnityEngine;

/// <summary>アニメーション情報</summary>
[System.Serializable]
public class AnimData {

	public enum AnimType {
		ANIM_CURVE = 0,
		PARTICLE = 1,
	};

	public AnimType type;			// アニメーションタイプ
	public float delay;				// アニメーション開始ディレイ
	/// <summary>
	/// Zero or less means the clip's or particle's natural length is used; looping entries use this
	/// value directly.
	/// </summary>
	public float anim_time;			// 再生時間（この時間が既定値より早ければ指定した時間アニメーション終了）
	public GameObject obj;			// アニメーションコンポーネントを持つオブジェクト
	public Transform target;		// 再生専用オブジェクト（Particle用）
	public string anim_name;		// アニメーション名
	public Vector3 particle_pos;	// パーティクルの座標
	public bool is_loop;			// 繰り返しアニメーションの場合はtrue
	public bool is_destroy;			// 削除を行うか
	public bool is_show_detail;		// 詳細を表示するか

	/// <summary>
	/// アニメーションデータを複製したものを返す
	/// </summary>
	public static AnimData Clone(AnimData tmp) {
		return new AnimData {
			type = tmp.type,
			delay = tmp.delay,
			anim_time = tmp.anim_time,
			obj = tmp.obj,
			target = tmp.target,
			anim_name = tmp.anim_name,
			particle_pos = tmp.particle_pos,
			is_loop = tmp.is_loop,
			is_destroy = tmp.is_destroy,
			is_show_detail = tmp.is_show_detail
		};
	}
}
