/*
 * Plays the raid boss entry once GameController reports ready. It loads the boss texture, cracks
 * the board at the configured intervals, plays the enemy and label entry animations in turn, then
 * starts their exits. If the raid tutorial has not ended, it plays first. Either way, a whiteout
 * leads into an async load of RaidTop.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// RAID: 敵出現アニメーション.
/// </summary>
public class QuestRaidAnim : MonoBehaviour {
	// Public.
	public float wait_for_animation;
	public Animation board_anim;
	public Animation enemy_anim;
	public LHSimpleSprite enemy_sprite;
	public Animation label_anim;
	public Transform crack_sprite;
	public float[] crack_times;
	public Vector2 crack_range;

	// Use this for initialization.
	public IEnumerator Start () {
		// Start is a coroutine, so it polls each frame until the game is ready before reading the
		// quest action data.
		while (GameController.is_ready == false) { yield return 0; }
		_setEnemySprite();
		StartCoroutine(_startAnimation());
	}

	// 敵画像をセット.
	private void _setEnemySprite() {
		NwDataQuestAction data = NetworkManager.instance.getNwQuestAction().getData();
		AssetBundleManager.instance.loadTexture
			( AssetType.RAID_BOSS, data.values.raid_enemy.raid_enemy_id, data.values.raid_enemy.image_version, gameObject,
				(Texture2D tex) => {
					enemy_sprite.SetTexture(tex, 0f, 0f);
				}
			);
	}
	
	// 演出開始.
	private IEnumerator _startAnimation() {
		yield return new WaitForSeconds(wait_for_animation);

		// 亀裂セット.
		yield return StartCoroutine(_setCracks());
		
		// 出現演出開始.
		SoundManager.instance.playSe(SoundManager.SeType.RAID_ENTRY);
		enemy_anim.Play("QuestRaidIn");
		while (enemy_anim.isPlaying) yield return 0;

		label_anim.Play("QuestRaidLabelIn");
		while (label_anim.isPlaying) yield return 0;
		
		// 消失演出開始.
		enemy_anim.Play("QuestRaidOut");
		// Both exit animations start in the same frame and are not awaited, so _next runs while
		// they are still playing.
		label_anim.Play("QuestRaidLabelOut");

		// 次のシーンへ.
		_next();
	}

	// 盤面、亀裂演出.
	private IEnumerator _setCracks() {
		int crackNum = crack_times.Length;
		for (int i = 0; i < crackNum; ++i) {
			// Each entry is the wait before that crack, counted from the previous one, so [0.5,
			// 0.3] cracks at 0.5s and 0.8s.
			yield return new WaitForSeconds(crack_times[i]);

			// 割れアニメ.
			board_anim.Play();
			SoundManager.instance.playSe(SoundManager.SeType.RAID_BREAK);

			// ランダム位置にRAID亀裂を出す.
			Transform crack = Instantiate(crack_sprite) as Transform;
			crack.parent = transform;
			// The crack lands in a crack_range box centred on (half width, minus half height). For
			// example, width 640, height 960 and range (200, 100) give x in 220..420 and y in
			// -530..-430.
			crack.localPosition = new Vector3
				( GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f - crack_range.x * 0.5f + UnityEngine.Random.value * crack_range.x
				, -GlobalConfig.WINDOW_SIZE_HEIGHT * 0.5f - crack_range.y * 0.5f + UnityEngine.Random.value * crack_range.y
				, -10f
				);
			crack.rotation = Quaternion.Euler(new Vector3(0f, 0f, UnityEngine.Random.value * 360f));
		}
	}

	// チュートリアルチェック.
	private void _next() {
		if (TutorialManager.isEnd()) {
			_jumpRaidPage();
		} else {
			TutorialManager.instance.StartScene
				( TutorialType.RAID_BATTLE,
					new CmdSuccessCallBack(_jumpRaidPage)
				);
		}
	}

	// Raidページへ移行.
	private void _jumpRaidPage() {
		LoadEffectManager.instance.create(LoadEffectManager.EffectType.WHITEOUT,
			() => {
				BackGroundManager.instance.change(BackGroundManager.BgType.CLOSE, new Color(), false);
				UserData.do_back_quest = true;
				SceneManager.instance.loadAsync("RaidTop", string.Empty, string.Empty, true, false);
			},
			0.7f
		);
	}
}
