/*
 * Runs the item-get animation scene. After the game is ready it hides the footer, sets the
 * background and plays the AnimSceneLogic, while a mouse press speeds playback up through
 * Time.timeScale. When the logic finishes, the time scale returns to 1, tapping stops, and a load
 * effect is created whose callback destroys the logic object and then calls the delegate set by
 * setCallBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテムゲット演出時に使うアニメーションデータを管理
/// </summary>
public class GetItemAnimManager : MonoBehaviour {

	public delegate void GetItemAnimDelegate();

	#region [Inspecter] バー類
	public Color bg_color;				// 背景色

	public AnimSceneLogic logic;
	public int time_scale_rate;			// タイムスケールが変化する倍率
	#endregion

	#region [本処理] メンバ変数
	private GetItemAnimDelegate _delegate;
	private bool _is_skip;
	#endregion

	#region [本処理] プロパティパターン
	/// <summary>スタティックインスタンスを取得</summary>
	public static GetItemAnimManager instance {
		get;
		private set;
	}
	#endregion

	#region [本処理] Unity関数
	/// <summary>
	/// 起動時の処理
	/// </summary>
	public void Awake() {
		instance = this;
		_is_skip = true;
	}
	public void Update() {
		if(_is_skip){
			if (Input.GetMouseButtonDown(0)) {
				// The time scale stays at time_scale_rate until _finishAnimation resets it to 1.
				Time.timeScale = time_scale_rate;
			}
		}
	}
	
	/// <summary>
	/// ローカル関数：起動時の処理
	/// </summary>
	public IEnumerator Start() {
		// 非同期通信待ち
		while (GameController.is_ready == false) { yield return 0; }

		// フッターを非表示
		FooterManager.instance.hide();

		// 背景色生成
		BackGroundManager.instance.change(BackGroundManager.BgType.GET_ITEM, bg_color, false);
		
		play();
	}
	#endregion

	#region [本処理] パブリック関数

	/// <summary>再生開始</summary>
	public void play() {
		// ロード解除
		LoadEffectManager.instance.release();
		
		logic.setCallback(_finishAnimation);
		logic.startAnimations();
	}
	/// <summary>アニメーション終了時のコールバックを設定</summary>
	public void setCallBack(GetItemAnimDelegate del){
		_delegate = del;
		// Setting the callback also clears the static instance, so instance is null afterwards.
		instance = null;
	}
	#endregion

	#region [本処理] プライベート関数
	/// <summary>
	/// ローカル関数：アニメーションが終わったら実行
	/// </summary>
	private void _finishAnimation() {
		_is_skip = false;
		Time.timeScale = 1;
		//ロード時の演出を実行
		LoadEffectManager.instance.create(LoadEffectManager.EffectType.Normal_1_1,
			() =>{
				Destroy(logic.gameObject);
				if(_delegate != null){
					_delegate();
				}
			});
	}
	#endregion
}
