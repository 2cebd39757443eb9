/*
 * Drives a horizontal slot-style roulette. init builds a face table in which face n appears as
 * many times as the n-th input entry, plus a ring of sprites that covers the screen with a spare
 * on each side. While rolling, every sprite slides left with growing speed. LateUpdate wraps any
 * sprite that leaves the range to the other end and refreshes its face. stopRoll picks a random
 * slot showing the requested face and eases the ring until that slot sits at x 0; interruptRoll
 * snaps there at once.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// クエスト戦: ルーレット.
/// </summary>
public class QuestRoulette : MonoBehaviour {
	// Public.
	public QuestManager quest_manager;
	public GameObject dice_obj;
	public LHSpriteManager base_dice;
	public LHSpriteManager fixed_dice;
	public Animation speeder_anim;
	public LHSpriteManager[] black_boards;
	public float dice_space;
	public float accel_power;
	public float max_power;
	public float min_stop_dist;
	public float dice_stop_time;
	public float min_stop_rate;
	public float max_stop_rate;
	public int time_scale_rate = 5;
	public float wait_for_end_anim;

	// Dice.
	public class Dice {
		/// <summary>
		/// Position in _dice_values that this sprite shows. It stays consecutive with its
		/// neighbours and is wrapped by _calcDice.
		/// </summary>
		public int index;
		public LHSpriteManager sprite;
		public int val;
	}

	// Private.
	private bool _is_rolling;
	private int _dice_num;
	private Dice[] _dices;

	private int _dice_value_num;
	private int[] _dice_values;
	private int _cur_dice_index;
	private float _min_posX;
	private float _max_posX;
	private float _roulette_length;

	private int[] _dice_numbers;
	
	// Properties.
	public bool is_animation { get; set; }
	
	
	public void LateUpdate() {
		if (is_animation) {
			_recalcDices();
		}
	}
	
	// 初期化.
	// @param diceNumbers	n段目のルーレットで出る目の数.
	public void init(int[] diceNumbers) {
		// ルーレットマス目の間隔が0以下の場合は正しく処理動かないので防止.
		if (dice_space <= 0f) {
			AssertManager.instance.setAssertType(AssertManager.AssertType.RTERROR);
			return;
		}

		_dice_numbers = diceNumbers;

		// Order matters: _calcDiceNum sets the sprite count and range used by _createDiceImage,
		// and _createDiceNumber fills the face table that _calcDice reads.
		_calcDiceNum();
		
		_createDiceNumber();
		_createDiceImage();
	}
	
	// サイコロを回す.
	public void startRoll() {
		if (_is_rolling) return;
		_is_rolling = true;
		is_animation = true;
		StartCoroutine(_startDiceAnim());
		StartCoroutine(_startSpeederAnim());
	}
	
	// サイコロを止める.
	public void stopRoll(int step) {
		if (_is_rolling == false) return;
		_is_rolling = false;
		_cur_dice_index = _getStopIndex(step);
		StartCoroutine(_stopDiceAnim(_cur_dice_index, dice_stop_time));
		_stopSpeederAnim();
	}

	// サイコロを途中で止める.
	public void interruptRoll() {
		if (_is_rolling == false) return;
		_is_rolling = false;
		// Reuses the last chosen stop index (0 before any stop) with no easing, so the ring jumps
		// straight to its end position and no fixed die is shown.
		StartCoroutine(_stopDiceAnim(_cur_dice_index, 0f));
		_interruptSpeederAnim();
	}
	
	// サイコロ開始.
	private IEnumerator _startDiceAnim() {
		SoundManager.instance.playSe(SoundManager.SeType.QUEST_ROULETTE_IN);
		
		// サイコロ移動.
		float power = 0f;
		while (_is_rolling) {
			// 移動.
			power += UnityEngine.Time.deltaTime * accel_power;
			// Speed grows by accel_power per second up to max_power; each frame moves by speed
			// times frame time.
			if (power > max_power) power = max_power;
			Vector3 moveDist = new Vector3(UnityEngine.Time.deltaTime * power, 0f, 0f);
			foreach (Dice d in _dices) {
				d.sprite.transform.localPosition -= moveDist;
			}
			yield return 0;
		}
	}

	// サイコロ停止.
	private IEnumerator _stopDiceAnim(int stopIndex, float stopTime = 0f) {
		// 移動量.
		float moveDistX = _getStopDistance(stopIndex);
		float curDist = 0f;
		float time = 0f;
		Vector3 moveDist = Vector3.zero;

		// 停止時補間カーブ.
		float stopRate = min_stop_rate + UnityEngine.Random.value * (max_stop_rate - min_stop_rate);

		// 停止位置へ補間移動.
		while (time < stopTime) {
			// The cumulative distance follows (t / stopTime) ^ stopRate of the total, and each
			// frame moves only the difference. For example, stopRate 2, stopTime 1 and a total of
			// 520 give 130 moved by t = 0.5.
			float distX = Mathf.Pow(time / stopTime, stopRate) * moveDistX - curDist;
			curDist += distX;
			moveDist = new Vector3(distX, 0f, 0f);
			foreach (Dice d in _dices) {
				d.sprite.transform.localPosition -= moveDist;
			}

			yield return 0;
			time += UnityEngine.Time.deltaTime;
		}
		// 停止位置セット(コマが停止目の位置にくるように).
		moveDist = new Vector3(moveDistX - curDist, 0f, 0f);
		foreach (Dice d in _dices) {
			d.sprite.transform.localPosition -= moveDist;
		}
		_recalcDices();

		// 固定ルーレットアタッチ.
		if (stopTime > 0f) {
			fixed_dice.setAnim(0, _dice_values[stopIndex] - 1);
			fixed_dice.gameObject.GetComponent<Animation>().Play();
		}

		// ダイスが止まる音.
		SoundManager.instance.playSe(SoundManager.SeType.QUEST_ROULETTE_STOP);
		yield return new WaitForSeconds(wait_for_end_anim);
		is_animation = false;
	}
	
	// 停止先までの距離取得.
	private float _getStopDistance(int stopIndex) {
		//  先頭目(ルーレット外にある)からstopIndex分溝の中心にseatBaseXになるようdistX移動する必要あり
		int targetIndex = stopIndex - _dices[0].index;
		if (targetIndex < 0) targetIndex += _dice_value_num;
		// Moving the ring left by this distance puts the slot for stopIndex, counted rightwards
		// from _dices[0], at x 0. For example, _dices[0] at -380 with index 5, stopIndex 2 and six
		// faces give target 3 and a distance of -80.
		float distX = _dices[0].sprite.transform.localPosition.x + targetIndex * dice_space;

		// 最低停止位置より近い場合は1ループずらす.
		while (distX < min_stop_dist) {
			// Whole turns of the face table are added until the move is long enough. With space
			// 100 and min_stop_dist 500, -80 becomes 520.
			distX += _dice_value_num * dice_space;
		}

		return distX;
	}
	
	// Speederアニメ開始.
	private IEnumerator _startSpeederAnim() {
		// Play Inアニメ.
		speeder_anim.Play("MapSpeederIn");
		while (speeder_anim.isPlaying) yield return 0;
		// The loop animation starts only if no stop came during the intro.
		if (_is_rolling) {
			// Play Loopアニメ.
			speeder_anim.Play("MapSpeederLoop");
		}
	}
	
	// Speederアニメストップ.
	private void _stopSpeederAnim() {
		speeder_anim.Stop();
		speeder_anim.Play("MapSpeederOut");
	}
	
	// Speederアニメストップ(強制終了).
	private void _interruptSpeederAnim() {
		speeder_anim.Stop();

		LHSpriteManager[] sprites = speeder_anim.gameObject.GetComponentsInChildren<LHSpriteManager>();
		foreach (LHSpriteManager s in sprites) {
			s.SetMulColor(new Color(1f, 1f, 1f, 0f), true);
			s.gameObject.renderer.enabled = false;
		}
	}
	
	// スロットマス目数の計算.
	private void _calcDiceNum() {
		// Example: width 640 and space 100 give 3 * 2 + 1 + 2 = 9 sprites, a range of -450..450
		// and a length of 900. The count is always odd, so one seat centre falls at x 0.
		_dice_num = (int)(GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f / dice_space) * 2 + 1 + 2;	// 窓幅で見える倍数 + 黒板外用2
		_min_posX = _dice_num * 0.5f * -dice_space;
		_max_posX = _dice_num * 0.5f *  dice_space;
		_roulette_length = _dice_num * dice_space;
	}
	
	// サイコロ止め位置のインデックス値.
	private int _getStopIndex(int step) {
		int stopIndex = -1;			// 止める場所インデックス.
		// random is uniform over 0..count-1 for this face, and the loop picks the (random + 1)-th
		// slot holding that face. For example, faces [1,1,2,3,3,3], step 3 and random 1 give index
		// 4.
		int random = (int)(UnityEngine.Random.value * _dice_numbers[step - 1]);
		int i = 0;
		for (int index = 0; index < _dice_values.Length; index++) {
			if (_dice_values[index] == step) {
				i++;
				if (random < i) {
					stopIndex = index;
					break;
				}
			}
		}
		
		// 目の確率が正しく取れなかった
		if (stopIndex < 0) {
			AssertManager.instance.setAssertType(AssertManager.AssertType.RTERROR);
			return 0;
		}
		return stopIndex;
	}
	
	// 目の生成.
	private void _createDiceNumber() {
		// 1. 目の数作成.
		_dice_value_num = 0;
		foreach (int v in _dice_numbers) {
			_dice_value_num += v;
		}
		_dice_values = new int[_dice_value_num];

		// 2. 目の値作成.
		int idx = 0;
		int step = 1;
		// Example: [2, 1, 3] yields faces [1, 1, 2, 3, 3, 3].
		foreach (int num in _dice_numbers) {
			for (int i = 0; i < num; i++) {
				_dice_values[idx] = step;
				idx++;
			}
			step++;
		}
		_showValue(_dice_values);
	}
	
	// ダイス画像生成.
	private void _createDiceImage() {
		if (_dice_num <= 0 || _dice_values == null) {
			AssertManager.instance.setAssertType(AssertManager.AssertType.RTERROR);
			return;
		}
		
		_dices = new Dice[_dice_num];
		// Seats start half a space in from the left edge, so sprite i sits at space * (i - (n - 1)
		// / 2).
		float seatBaseX = _min_posX + dice_space * 0.5f;
		for (int i = 0; i < _dice_num; i++) {
			_dices[i] = new Dice();
			_dices[i].sprite = Instantiate(base_dice) as LHSpriteManager;
			_dices[i].sprite.gameObject.name = string.Format("Dice_{0}", i);
			_dices[i].sprite.transform.parent = dice_obj.transform;
			_dices[i].sprite.transform.localPosition = new Vector3(seatBaseX + i * dice_space, 0f, 0f);
			_dices[i].index = i;
			_calcDice(_dices[i]);
		}
	}

	// ダイス画像を全て削除
	private void _removeDices() {
		foreach (Dice d in _dices) {
			if (d.sprite != null)
				Destroy(d.sprite.gameObject);
		}
		_dices = null;
	}

	// ダイス計算.
	private void _calcDice(Dice dice) {
		if (dice.index < 0) {
			while (dice.index < 0) {
				dice.index += _dice_value_num;
			}
		} else if (dice.index >= _dice_value_num) {
			while (dice.index >= _dice_value_num) {
				dice.index -= _dice_value_num;
			}
		}
		dice.val = _dice_values[dice.index];
		dice.sprite.setAnim(0, dice.val - 1);
	}
	
	// ダイス再計算.
	private void _recalcDices() {
		if (_dices == null) return;
		foreach (Dice d in _dices) {
			// マス目再計算.
			Vector3 pos = d.sprite.transform.localPosition;
			if (pos.x < _min_posX) {
				// 左がはみ出てたら右のマスに持ってくる.
				while (pos.x < _min_posX) {
					pos.x += _roulette_length;
					// The index moves by the sprite count, matching the jump of one full ring
					// length, so neighbouring indices stay consecutive before _calcDice wraps
					// them.
					d.index += _dice_num;
				}
			} else if (_max_posX < pos.x) {
				// 右がはみ出てたら左のマスに持ってくる.
				while (_max_posX < pos.x) {
					pos.x -= _roulette_length;
					d.index -= _dice_num;
				}
			}
			d.sprite.transform.localPosition = pos;
			
			// ダイス再計算.
			_calcDice(d);
		}
	}
	
	// ストップ確率理論値表示.
	private void _showValue(int[] vals) {
		string log = "DiceRoll: ";
		foreach (int v in vals) {
			log += v.ToString();
		}
		LHDebug.Log(log);
	}
}
