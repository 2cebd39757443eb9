/*
 * Raid boss top screen. Start waits until the game is ready, sets music, background and footer,
 * and then reads the boss record the network module already holds. If that record is null it hands
 * off to the assert flow; otherwise _init builds the screen. _init shows the objects, texts and
 * buttons that match the boss status. In the battle state it also starts a once-per-second
 * countdown (after the tutorial ends) and a five-second clone effect. Button handlers take a
 * request command from NetworkManager, set success and failure callbacks and execute it; successes
 * mostly change scenes behind a loading effect.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// RaidTop管理クラス
/// </summary>
public class RaidTopManager : MonoBehaviour {
	
	//PUBLIC==========
	//状態の詳細へ遷移アニメ中に、背景かける色;
	public Color bg_win_color;
	//敵のSprite;
	public LHSimpleSprite enemy_sprite;
	//自分のデッキ;
	public RaidTopDeckManager player_deck;
	//敵のデッキ;
	public RaidTopEnemyDeckManager enemy_deck;
	//ログ関連;
	public RaidTopHistoryManager history_manager;
	//挨拶関連;
	public RaidTopGreetingListManager greeting_manager;
	//報酬関連;
	public RaidTopRewardWindow reward_window;
	//回復関連;
	public RaidTopRecoveryManager recovery_manager;
	//非表示制御のオブジェクト（制限時間・ボス討伐前）;
	public GameObject[] objects;
	//イベントタブの背景オブジェクト;
	public GameObject event_windows;
	//アタックボタン（BP選択）;
	public LHButton[] battle_button;
	//回復ボタン;
	public GameObject[] recovery_button;
	//戻るボタン;
	public LHButton return_button;
	//敵の名前;
	public LHText enemy_name_text;
	//敵のレベル;
	public LHText enemy_level_text;
	//敵のHp;
	public LHText enemy_hp_text;
	//時間テキスト;
	public SpriteText remained_text;
	//履歴に挑んだ人文言;
	public SpriteText history_text;
	//スキルラベル;
	public GameObject skill_label;
	//スキルテキスト;
	public SpriteText skill_text;
	//コンボ数;
	public LHSpriteManager combo_number;
	//討伐成功スタンプのアニメーション;
	public Animation stamp_anim;
	//HPゲージ管理しているUIProgressBar;
	public UIProgressBar hp_bar;
	//報酬受け取ったか判断してオンオフ;
	public LHButton reward_button;
	//挨拶ボタン;
	public LHButton[] greet_buttons;
	//討滅タイムテキスト;
	public SpriteText destroy_time_text;
	//討滅ダメージテキスト;
	public SpriteText destroy_damage_text;
	//灰色カラー;
	public Color gray_color;
	//逃れホタスケボス、点滅縮小スケール;
	public float escape_scale;
	//初回パーティ編成時に表示へタッチハンド;
	public GameObject touch_hand;
	//タッチハンドアタッチ座標;
	public Vector3 touch_hand_pos;
	//BP1回復後デフォルトBPボタン、討伐成功後にマスクが一瞬一瞬漏れたので非アクティブに;
	public GameObject bp1_button;
	//ヘルプボタン;
	public GameObject help_button;
	//戦闘ボタン;
	public GameObject assalt_button;
	//ラストアタックゲージ;
	public UIProgressBar last_attack_bar;
	//ラストアタックのパーセントテキスト;
	public LHText last_attack_text;
	//ラストアタック可能時のラベル;
	public GameObject last_attack_label;

	//PRIVATE==========
	//リクエストコマンド　ボス取得;
	private NwRaidEnemyData _cmd_raid_enemy_data;
	//リクエストコマンド　戦闘;
	private NwRaidBattleAction _cmd_raid_battle_action;
	//リクエストコマンド　ログ;
	private NwRaidEnemyLog _cmd_raid_enemy_log;
	//リクエストコマンド　リスト再取得（前へ戻る）;
	private NwRaidEnemyList _cmd_raid_enemy_list;
	//リクエストコマンド　挨拶;
	private NwRaidEnemyGreet _cmd_raid_enemy_greet;
	//リクエストコマンド 報酬受け取り;
	private NwRaidReceiveReward _cmd_raid_receive_reward;
	//ボスデータ;
	private NwDataRaidEnemyData _raid_enemy_data;
	//挨拶データ
	private NwDataRaidEnemyGreet _raid_enemy_greet;
	//挨拶用ダイアログのテキスト;
	private string _history_format = "raid_top_history";
	//挨拶用ダイアログのテキスト;
	private string _greeting_text_name = "raid_top_greeting_text";
	//挨拶リストのテキスト;
	private string _greeting_list_text_name = "raid_top_greeting_list_text";
	//クエストで現在のBP;
	private int _cur_battle_cost;
	//自分のデッキ;
	private NwSDataEquipmentDeckList[] _equipments;
	//レイド残り秒数
	private int _escape_expiry_seconds;
	//中断復帰時間
	private int _suspend_redume_time;
	//現在のアニメ再生インデックス
	private int _raid_wait_anim_id;
	//リザルトでデータが更新されているかのフラグ
	private bool _is_reload_connect;
	
	//常にアニメ再生、名前でアニメ呼捨てして切り替えるようにプロパティ;
	private string _raid_wait_anim {
		// _raid_wait_anim_id is 0-based and the clip names are 1-based, so id 0 gives
		// "RaidWaitAnim_1" and id 2 gives "RaidWaitAnim_3".
		get { return string.Format("RaidWaitAnim_{0}", _raid_wait_anim_id + 1); }
	}

	//各ウィンドウを非表示にしておく;
	private void Awake() {
		//履歴のウィンドウを切っておく;
		history_manager.gameObject.SetActive(false);
		//履歴のウィンドウを切っておく;
		greeting_manager.gameObject.SetActive(false);
		//リザルトのウィンドウを切っておく;
		reward_window.gameObject.SetActive(false);
		//回復リストのウィンドウを切っておく;
		recovery_manager.gameObject.SetActive(false);
	}
	
	//コルーチンスタート;
	private IEnumerator Start () {
		//GameController.is_readyで確認。アセットバンドルがインストール完了し、ゲームが実行可能な状態であるか
		while (!GameController.is_ready) {
			// Polls once per frame until GameController.is_ready is true. Nothing below runs
			// before that, including reading the boss data.
			yield return 0;
		}
		//背景音変更;
		SoundManager.instance.playBgm(SoundManager.BgmType.RAID_BOSS, true);
		//背景を変更する;
		BackGroundManager.instance.change(BackGroundManager.BgType.RAID, new Color());
		//フッター表示をON
		FooterManager.instance.show();
		//モジュールから受け取ったボスデータをフィールドにセット;
		_raid_enemy_data = NetworkManager.instance.getNwRaidEnemyData().getData();
		//データがnull以外なら
		if(_raid_enemy_data != null) {
			//ボスデータ取得成功時の処理;
			_init();
		} else {
			//アサート用アサーションシーンへ遷移;
			AssertManager.instance.setAssertType (AssertManager.AssertType.RAID, null);
		}
	}

	//ボスデータ取得成時の処理;
	private void _init() {
		//自身のステータスによって、非表示・表示のオブジェクト制御;
		_setNonActiveObject();
		//敵画像をセット;
		_setEnemySprite();
		// Stores the boss id in the static NwEnemyConfig.cur_enemy_id, which is shared state that
		// persists beyond this component.
		NwEnemyConfig.cur_enemy_id = _raid_enemy_data.id;
		//レイドボスのステータスが、「戦闘可能：0」であれば、ボスデータインストール;
		if (_raid_enemy_data.status == NwEnemyConfig.EnemyStatus.CAN_BATTLE) {
			// The user's equipment list is read and null-checked only in the CAN_BATTLE state.
			_setDeckData();
		}
		//ボスデータセット;
		_setDatas();
		//ゲームロード要請画面を時間後に削除;
		LoadEffectManager.instance.release(null, 0.7f);
		// Passes 50, 0.5f and _prepareAttack to TutorialManager.checkMsg. _prepareAttack clones
		// the touch hand and flags battle_button[2] for tutorial use.
		TutorialManager.instance.checkMsg(50,0.5f,this._prepareAttack);
		//デッキのインストールが始まるので、カウント開始;
		if (_raid_enemy_data.status == NwEnemyConfig.EnemyStatus.CAN_BATTLE) {
			//初回のみチュートリアルセリフ表示終了時に時間かぞえはじめる;
			if (TutorialManager.isEnd ()) {
				//1秒毎に、cb_progressTime関数を呼ぶ;
				InvokeRepeating("cb_progressTime", 1.0f, 1.0f);
			}
			//5秒毎に、敵画像の複製を拡大しながら消す演出;
			InvokeRepeating("_appearEnemySpriteClone", 5f, 5f);
		}
	}

	//ボス残り時間減らす
	protected void cb_progressTime() {
		//減らす、同一名前のメソッドに丸投げ;
		_setRemainText(_escape_expiry_seconds - 1);
	}


	//リロードボタンプッシュ
	protected void pushReload() {
		//モジュールマネージャーからピンポイントで新たな情報を投げる;
		SceneManager.instance.startTopConnect("RaidTop",true,null,null);
	}

	//BPチップの種類で、ボタンの無効化;
	public void setBattleButton(int cost) {
		//初期値で現在のBPを入力;
		_cur_battle_cost = cost;
		//ボタンの個数回す;
		for (int i = 0, max = battle_button.Length; i < max; i++){
			//残BpよりボタンのBPが大きい場理の判定、true時は回復バーボタン、未満時は選択バーボタンそのまま;
			recovery_button [i].SetActive((i + 1 > cost));
			//全て表示;
			battle_button [i].setActive (true);
		}
	}

	//ヘルプボタン・攻撃ボタンの表示切り替え;
	public void setHelpButtons() {
		//自分のボスかどうか
		if (_raid_enemy_data.mine_flg) {
			//自分の場合、ヘルプは非表示
			help_button.SetActive (false);
			//まだ討伐していなければ表示
			assalt_button.SetActive(!_raid_enemy_data.raided_flg);
			//討伐の有無でBPボタン非表示
			if(!_raid_enemy_data.raided_flg){
				// For the player's own boss that is not yet beaten, bp1_button is switched off
				// here; when raided_flg is true its state is left as it was.
				bp1_button.SetActive(false);
			}
		} else {
			//自分ではないので攻撃非表示
			assalt_button.SetActive(false);
			//まだ救援していなければボタン表示、していれば非表示
			help_button.SetActive(!_raid_enemy_data.resucued_flg);
			//救援の有無でBPボタン非表示
			if(!_raid_enemy_data.resucued_flg){
				// For another player's boss, bp1_button is switched off only while resucued_flg is
				// false.
				bp1_button.SetActive(false);
			}
		}
	}
	
	//ステータスによって、非表示・表示のオブジェクト制御;
	private void _setNonActiveObject() {
		//配列回す;
		for (int i = 0, max = objects.Length; i < max; i++) {
			//ターン・討伐時のみ表示;
			objects[i].SetActive(i == (int)_raid_enemy_data.status);
		}
	}

	//ボスレイドのデッキインストール;
	private void _setDeckData() {
		//対象のレイドボスに登録してある装備;
		_equipments = _raid_enemy_data.user.equipments;
		// A null equipment list hands off to the assert flow with type RAID, the same path Start
		// takes when the boss record is null.
		if(_equipments == null) {
			//アサート用アサーションシーンへ遷移;
			AssertManager.instance.setAssertType (AssertManager.AssertType.RAID, null);
		}
	}

	//ボスレイドの全体データテキスト;
	private void _setDatas() {
		//敵の名前;
		enemy_name_text.setTextValue(_raid_enemy_data.name);
		//敵のレベル;
		enemy_level_text.setTextValue(string.Format(TextManager.getText("raid_top_enemy_level"), _raid_enemy_data.level));
		//敵のHp;
		enemy_hp_text.setTextValue(string.Format(TextManager.getText("raid_top_enemy_hp"), _raid_enemy_data.life_point, _raid_enemy_data.max_life_point));
		//HP ゲージ
		hp_bar.Value = (float)_raid_enemy_data.life_point / (float)_raid_enemy_data.max_life_point;
		//可戦状態ならラストアタックゲージ;
		if (_raid_enemy_data.status == NwEnemyConfig.EnemyStatus.CAN_BATTLE) {
			// finisher_percentage is read only in the battle state. setLastAttackGauge divides it
			// by 100, so 40 gives a bar value of 0.4.
			setLastAttackGauge(_raid_enemy_data.user.last_attack.finisher_percentage);
		}

		//ステータスによって分岐
		switch (_raid_enemy_data.status) {
		// _setNonActiveObject has already activated only the objects entry whose index equals the
		// status number. Each case below fills its own labels, and a status with no case keeps
		// just the name, level, HP text and bar set above.
		case NwEnemyConfig.EnemyStatus.CAN_BATTLE:
			//可戦状態の場合;
			_setBattleData();
			break;
		// TIMEOUT always uses id 0 and clip RaidWaitAnim_1. The battle state instead truncates
		// Random.value * 3, so a value of 0.5 gives id 1 and clip RaidWaitAnim_2.
		case NwEnemyConfig.EnemyStatus.TIMEOUT:
			//期限切れの場合;
			_setExpiryData();
			break;
		// DESTROY shows the interval between encountered_time and killed_time via TimeManager, the
		// user's total damage and the reward button driven by receive_treasure_flag, then plays
		// the stamp animation.
		case NwEnemyConfig.EnemyStatus.DESTROY:
			//討伐状態の場合;
			_setKilledData();
			break;
		}
	}
	
	//可戦状態の場合;
	private void _setBattleData() {
		//アニメインデックスをランダムで取得;
		_raid_wait_anim_id = (int)(Random.value * 3);
		//アニメインデックスから、再生するアニメ;
		enemy_sprite.gameObject.GetComponent<Animation>().Play(_raid_wait_anim);
		//挨拶履歴人数;
		history_text.Text = string.Format (TextManager.getText (_history_format), _raid_enemy_data.entrants_count);
		//スキルの値が空なら非表示、値あれば;
		if (string.IsNullOrEmpty (_raid_enemy_data.skill_comment)) {
			// A null or empty skill comment hides the whole label. Otherwise only the text is set
			// and the label's active state is left unchanged.
			skill_label.SetActive(false);
		} else {
			//スキルの説明;
			skill_text.Text = _raid_enemy_data.skill_comment;
		}
		//コンボ数 0以下なら、非アクティブにして、更新処理ストップ;
		_setComboText(_raid_enemy_data.combo_count);
		//残り時間はどこでも表示するので、別のメソッド化;
		_setRemainText(_raid_enemy_data.expiry_second);
		//BP　状態処理
		setBattleButton (_raid_enemy_data.user.battle_cost);
		//ヘルプボタンか攻撃ボタン表示
		setHelpButtons();
		//デッキにBPチップ/Id配列持たせる;
		player_deck.setData(_raid_enemy_data.user.equipments);
		//敵デッキ;
		enemy_deck.setData(_raid_enemy_data.weapons);
	}
	
	//期限切れの場合;
	private void _setExpiryData() {
		//アニメインデックスをランダムで取得;
		_raid_wait_anim_id = 0;
		//アニメインデックスから、再生するアニメ;
		enemy_sprite.gameObject.GetComponent<Animation>().Play(_raid_wait_anim);
		//レイド期限切れです。;
		remained_text.Text = TextManager.getText("raid_top_remained_other");
	}
	
	//討伐状態の場合;
	private void _setKilledData() {

		//討伐時間を取得（秒で取得するからh:mm:ssにして;
		destroy_time_text.Text = TimeManager.getIntervalTime(_raid_enemy_data.encountered_time,_raid_enemy_data.killed_time); 
		//与えたダメージ数値をセット;
		destroy_damage_text.Text = _raid_enemy_data.user.total_damage.ToString();
		//背景色変える;
		BackGroundManager.instance.changeColor(0f, bg_win_color, true);
		//レイド期限切れです。;
		remained_text.Text = TextManager.getText("raid_top_remained_other");

		//ボスの討伐報酬をまだ受取ってない時はボタン表示;
		reward_button.setActive(_raid_enemy_data.receive_treasure_flag);
		//討伐成功アニメ;
		stamp_anim.Play();
	}
	
	//残り時間減らす
	private void _setRemainText(int escapeSeconds) {
		//マイナス対策
		if (escapeSeconds < 0) {
			// Clamps negatives to 0, and the clamped value is what gets stored back into
			// _escape_expiry_seconds. The countdown passes the stored value minus one, so a stored
			// 0 passes -1, which becomes 0 again and the display stays at zero.
			escapeSeconds = 0;	
		}
		//時分秒別に取り出して、それぞれに収納;
		TimeManager.TimeData timeData = TimeManager.getTimeData (escapeSeconds);
		//レイド残り時間;
		remained_text.Text = string.Format(TextManager.getText("raid_top_remained"), timeData.hour,timeData.minutes,timeData.seconds);
		//globalへ置き換る ※ manager-1;
		_escape_expiry_seconds = escapeSeconds;
	}

	//コンボ数設定
	private void _setComboText(int comboCount) {
		//0以下は非表示;
		if (comboCount <= 0) {
			// A count of 0 or less is hidden through GlobalHelper.SetRendererRecursively with
			// false, and the number value is not updated.
			GlobalHelper.SetRendererRecursively(combo_number.gameObject, false);
			return;
		}
		//0より上ならアクティブ;
		GlobalHelper.SetRendererRecursively(combo_number.gameObject, true);
		// Counts above 0 are made visible again with the same helper and then written to the
		// number display, so 5 shows 5.
		combo_number.setNumberValue(comboCount);
	}

	//ボスの画像セット;
	private void _setEnemySprite() {
		// The texture load is asynchronous. The status checks run inside the callback, so the grey
		// tint, and for TIMEOUT the fixed escape_scale, are applied only after the image arrives.
		AssetBundleManager.instance.loadTexture(AssetType.RAID_ENEMY, _raid_enemy_data.raid_enemy_id, _raid_enemy_data.image_version, gameObject, delegate(Texture2D tex) {
			enemy_sprite.SetTexture(tex, (int)enemy_sprite.width, (int)enemy_sprite.height);
			//討伐済みならば;
			if (_raid_enemy_data.status == NwEnemyConfig.EnemyStatus.DESTROY) {
				//灰色に変更する;
				enemy_sprite.SetMulColor(gray_color);
			} else if (_raid_enemy_data.status == NwEnemyConfig.EnemyStatus.TIMEOUT) {
				//灰色に変更する;
				enemy_sprite.SetMulColor(gray_color);
				//レイド期限切れなら拡縮したまま固定;
				enemy_sprite.transform.localScale = new Vector3(escape_scale, escape_scale, 1f);
			}
		});
	}

	//敵画像の複製演出開始;
	private void _appearEnemySpriteClone() {
		// InvokeRepeating calls this every 5 seconds in the battle state. Each call starts its own
		// coroutine and makes a new clone, whether or not earlier clones have finished.
		StartCoroutine(_cloneAnim());
	}

	//敵画像の複製を拡大しながらフェードアウト;
	private IEnumerator _cloneAnim() {
		//演出時間;
		float cloneAnimTime = 0.4f;
		//拡大後のスケール;
		float cloneScale = 1.2f;
		//敵画像を複製して手前に置く;
		LHSimpleSprite clone = Instantiate(enemy_sprite) as LHSimpleSprite;
		// The clone sits at the enemy's position moved by -1 on z. Its colour fades from
		// Color.white * 0.5 (all four channels 0.5) to transparent white, while its scale grows
		// from zero to 1.2 over 0.4 seconds. It is destroyed once the scale coroutine ends.
		clone.transform.position = enemy_sprite.transform.position + new Vector3(0f, 0f, -1f);
		//半透明から透明へ;
		StartCoroutine(AnimeManager.instance.ChangeColor(clone, cloneAnimTime, Color.white * 0.5f, new Color(1f, 1f, 1f, 0f), false));
		//拡大が終わるまで待つ;
		yield return StartCoroutine(AnimeManager.instance.ChangeScale(clone.transform, cloneAnimTime, Vector3.zero, Vector3.one * cloneScale));
		//複製を破棄;
		Destroy(clone.gameObject);
	}

	//戻るボタン押してロード;
	protected void cb_pushReturn() {
		//中断クエストがあるかどうか
		if(UserData.do_back_quest){
			//中断クエストがあれば、クエスト画面へ遷移;
			NwQuestUnFinished cmd = NetworkManager.instance.getNwQuestUnFinished();
			// UserData.do_back_quest decides where returning goes. When it is set, an
			// unfinished-quest request leads to the Quest scene; otherwise the raid enemy list is
			// requested again and leads to RaidList.
			cmd.setCallBack(cb_questUnFinishedSuccess, delegate(NetworkManager.NetworkError err) {return;});
			cmd.execCmd();
		}else{
			//--レイドトップから戻るで、ボスリスト画面へ飛ぶので、通信モジュールから、リクエストコマンド取得;
			NwRaidEnemyList cmd = NetworkManager.instance.getNwRaidEnemyList();
			//コールバックセット;
			cmd.setCallBack (cb_raidListSuccess, delegate(NetworkManager.NetworkError err) {return;});
			//リクエストコマンド;
			cmd.execCmd(-1,-1);
		}
	}

	//中断クエスト取得成功時の処理
	protected void cb_questUnFinishedSuccess() {
			// The async scene load starts inside the loading effect's callback, and the RAID_ENEMY
			// asset type is cleared right after it.
			LoadEffectManager.instance.create(delegate() {
				//非同期でクエスト画面遷移;
				SceneManager.instance.loadAsync ("Quest", string.Empty, string.Empty, true, false);
				//クリエ消す
				AssetBundleManager.instance.clear(AssetType.RAID_ENEMY);
			});
	}



	//成功時の処理;
	protected void cb_raidListSuccess() {
		// Works the same way as cb_questUnFinishedSuccess but targets the RaidList scene.
		LoadEffectManager.instance.create(delegate() {
			//非同期でレイドボスリスト画面遷移;
			SceneManager.instance.loadAsync ("RaidList", string.Empty, string.Empty, true, false);
			//クリエ消す
			AssetBundleManager.instance.clear(AssetType.RAID_ENEMY);
		});
	}

	//討伐履歴ボタン;
	protected void cb_pushHistory() {
		//モジュール;
		_cmd_raid_enemy_log = NetworkManager.instance.getNwRaidEnemyLog();
		//cb設定;
		_cmd_raid_enemy_log.setCallBack(delegate () {
			//履歴ウィンドウを表示;
			history_manager.gameObject.SetActive(true);
			//履歴ウィンドウのデータ取得;
			history_manager.show();
		}, delegate (NetworkManager.NetworkError err) {
			//エラー処理;
		});
		//リクエストコマンドを実行、毎回ログは取得し直さなきゃいけないので、実行;
		_cmd_raid_enemy_log.execCmd(_raid_enemy_data.id,-1,-1);
	}

	//討伐報酬ボタン;
	protected void cb_pushReward() {
		//報酬受取モジュール取得;
		_cmd_raid_receive_reward = NetworkManager.instance.getNwRaidReceiveReward();
		//Cb設定;
		_cmd_raid_receive_reward.setCallBack(delegate () {
			//ゲームロード演出リクエスト;
			LoadEffectManager.instance.create(delegate() {
				// On success of the reward request, _loadGetItem runs inside the loading effect; a
				// failure goes to cb_raidReceiveRewardFailed.
				StartCoroutine(_loadGetItem());
			});

		},  cb_raidReceiveRewardFailed);
		//実行;
		_cmd_raid_receive_reward.execCmd(_raid_enemy_data.id);
	}

	//アニメ終わった&成功なら;
	private IEnumerator _loadGetItem() {
		//座標を低すると、GetItemのsceneが見れちゃうから、めっちゃ飛ばす;
		gameObject.transform.position = new Vector3 (0f, 0f, -1000f);
		//Get画像のマネージャが生きてるか、アタッチされているか確認;
		SceneManager.instance.loadAdditive("GetItemAnim", string.Empty, string.Empty);
		//画像マネージャーが非破壊の画像マネージャーを稼動するか;
		while (GetItemAnimManager.instance == null) {
			// GetItemAnim is loaded additively, so this screen stays loaded and was moved to z
			// -1000 just before. This loop polls each frame until GetItemAnimManager.instance
			// exists and then registers the success callback, which moves the screen back to zero.
			yield return 0;
		}
		//バトルマネージャーからもってこれるが、switch文で分岐する為;
		GetItemAnimManager.instance.setCallBack(cb_raidReceiveRewardSuccess);
	}

	/// <summary>
	/// cb_raidReceiveRewardSuccess　のend アニメ終了後（コールバックの後);
	/// </summary>
	protected void cb_raidReceiveRewardSuccess() {
		//報酬受取成功時、報酬ウィンドウ表示;
		gameObject.transform.position = Vector3.zero;
		//フッター表示;
		FooterManager.instance.show();
		//背景色変える;
		BackGroundManager.instance.changeColor(0f,bg_win_color,true);
		//受取ボタンを非表示;
			reward_button.setActive(false);
			//モジュールからレスポンスでもらったデータ
			NwSDataRaidActionTreasure[] items = _cmd_raid_receive_reward.getData();
			//ロード演出を解除後、報酬ウィンドウを表示;
			LoadEffectManager.instance.release(delegate() {
				//ウィンドウ可視;
				reward_window.gameObject.SetActive(true);
				//ウィンドウにデータをセット;
				reward_window.setData(items);
			}, -1);
	}

	//挨拶ボタン
	protected void cb_pushGreeting() {
		//入力設定;
		TextFieldManager.Instance.showGreetingWindow(TextManager.getText(_greeting_text_name), _raid_enemy_data.user.rest_greet_count, cb_greetingFinished, null, true);
	}

	/// <summary>
	/// Receives the text typed in the greeting window and sends it with the boss id. On success,
	/// cb_raidEnemyGreetSuccess reads the response from this same stored command.
	/// </summary>
	protected void cb_greetingFinished (string message) {
		//通信モジュールから、挨拶送るリクエストコマンドを取ってくる
		_cmd_raid_enemy_greet = NetworkManager.instance.getNwRaidEnemyGreet();
		//コールバック設定
		_cmd_raid_enemy_greet.setCallBack(
			//成功時;
			cb_raidEnemyGreetSuccess, 
			//エラー時;
			delegate(NetworkManager.NetworkError err) {return;}
		);
		//リクエストコマンド実行;
		_cmd_raid_enemy_greet.execCmd(_raid_enemy_data.id, message);
	}

	
	//挨拶成功
	protected void cb_raidEnemyGreetSuccess() {
		// Closes the input window, opens the greeting list and disables every greet button, then
		// fills the list from greeted_users. setList accepts a null array and shows an empty list.
		TextFieldManager.Instance.closeWindow();
		//挨拶履歴ウィンドウ表示;
		greeting_manager.gameObject.SetActive(true);
		//確認;
		foreach(LHButton button in greet_buttons) {
			//挨拶ボタンを全て押せなくする;
			button.setActive(false);
		}
		//取得したデータから、挨拶したユーザー一覧をセット;
		greeting_manager.setList(_cmd_raid_enemy_greet.getData().greeted_users, TextManager.getText(_greeting_list_text_name));
	}



	//BP0プッシュ;
	protected void cb_pushBp0() {
		// The four BP handlers differ only in the cost passed, from 0 to 3. setBattleButton, using
		// the same current BP, activates recovery_button[i] when i+1 exceeds it, so with BP 2 that
		// is indices 2 and 3.
		_battleStart(0);
	}
	//BP1プッシュ;
	protected void cb_pushBp1() {
		_battleStart(1);
	}
	//BP2プッシュ;
	protected void cb_pushBp2() {
		_battleStart(2);
	}
	//BP3プッシュ;
	protected void cb_pushBp3() {
		_battleStart(3);
	}

	//バトル開始処理
	private void _battleStart(int bp) {
		//使うBP値と現在のBPの比較;
		if (_cur_battle_cost < bp) {
			//回復アイテムのウィンドウリストを表示;
			recovery_manager.gameObject.SetActive(true);
			//回復アイテム所持リストをウィンドウにセット;
			recovery_manager.setData(_raid_enemy_data.user.battle_cost_items, this);
			// A cost above the current BP opens the recovery window with the user's battle cost
			// items and sends no battle request. With current BP 1, button 2 opens the window;
			// with current BP 2, button 2 goes ahead.
			return;
		}
		//戦闘可能;
		NwEnemyConfig.battle_mode = NwEnemyConfig.BattleMode.RAID;
		//通信モジュールを取得し、リクエストコマンド　戦闘 取ってきて、モジュールのレイド戦闘のメソッドに;
		_cmd_raid_battle_action = NetworkManager.instance.getNwRaidBattleAction();
		//通信モジュールにコールバックを設定;
		_cmd_raid_battle_action.setCallBack(cb_battleActionFinished, cb_battleActionFailed);
		//実行（デッキ・BM,ボスID、BP数値をごちゃごちゃして送る;
		_cmd_raid_battle_action.execCmd(player_deck.select_deck.id, _raid_enemy_data.id, bp);
	}
	
	//戦闘アクションが成功した時;
	protected void cb_battleActionFinished() {
		//ゲームロードの演出起動し、処理を行う、演出終了後に処理したい場合は、ロード演出のメソッドのdelegate内に処理入れる;
		LoadEffectManager.instance.create(LoadEffectManager.EffectType.CUSTOM, delegate() {
			//バトルシーンへ;
			SceneManager.instance.load("Raid");

			// These static NwEnemyConfig values are written after SceneManager.load is called,
			// inside the same effect callback, and the RAID_ENEMY assets are cleared last.
			NwEnemyConfig.is_quest_boss = false;
			NwEnemyConfig.battle_mode = NwEnemyConfig.BattleMode.RAID;
			//クリエを消す
			AssetBundleManager.instance.clear(AssetType.RAID_ENEMY);
		}, 0.5f);
	}

	//戦闘ボタン押して帰ってきたレスポンスがエラーだった時の処理;
	protected void cb_battleActionFailed(NetworkManager.NetworkError error) {
		// Only INCONSISTENT errors are examined, using the command's own error type; any other
		// error, or an unlisted type, shows nothing here.
		if (error == NetworkManager.NetworkError.INCONSISTENT) {
			switch (_cmd_raid_battle_action.getError()) {
			// ALREADY_KILLED, EQUIPMENT_NOT_FOUND, TICKET_NOT_FOUND and TIME_UP each register
			// cb_pushReturn with the popup manager first, then show a single-button popup with
			// their own text key.
			case NwRaidBattleAction.ErrorType.ALREADY_KILLED:
				//ネットワーク処理　レイドトップに戻る;
				PopUpWindowManager.Instance.setCallback(cb_pushReturn);
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_raid_top_already_killed"));
				break;
			case NwRaidBattleAction.ErrorType.EQUIPMENT_NOT_FOUND:
				//ネットワーク処理　レイドトップに戻る;
				PopUpWindowManager.Instance.setCallback(cb_pushReturn);
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_raid_top_equipment_not_found"));
				break;
			// Opens the same recovery window that _battleStart opens when its own BP check fails,
			// but here it is triggered by the server's reply.
			case NwRaidBattleAction.ErrorType.SHORTAGE_COST:
				//回復アイテムのウィンドウリストを表示;
				recovery_manager.gameObject.SetActive(true);
				//回復アイテム所持リストをウィンドウにセット;
				recovery_manager.setData(_raid_enemy_data.user.battle_cost_items, this);
				break;
			case NwRaidBattleAction.ErrorType.TICKET_NOT_FOUND:
				//ネットワーク処理　レイドトップに戻る;
				PopUpWindowManager.Instance.setCallback(cb_pushReturn);
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_raid_top_ticket_not_found"));
				break;
			case NwRaidBattleAction.ErrorType.TIME_UP:
				//ネットワーク処理　レイドトップに戻る;
				PopUpWindowManager.Instance.setCallback(cb_pushReturn);
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_raid_top_time_up"));
				break;
			}
		}
	}
	
	//報酬受取エラーコールバック;
	protected void cb_raidReceiveRewardFailed(NetworkManager.NetworkError error) {
		//コモンエラー
		if (error == NetworkManager.NetworkError.INCONSISTENT) {
			// The reward error is read from the stored reward command. Each of the three handled
			// types shows its own warning and hides the reward button.
			NwRaidReceiveReward.ErrorType errType = _cmd_raid_receive_reward.getError ();
			switch (errType) {
			case NwRaidReceiveReward.ErrorType.ALREADY_RECEIVED:
				//アラート;
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("warning_already_receive_reward"));
				//受取ボタンを非表示;
				reward_button.setActive(false);
				break;
			case NwRaidReceiveReward.ErrorType.CAN_NOT_KILLED:
				//アラート;
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("warning_can_not_killed"));
				//受取ボタンを非表示;
				reward_button.setActive(false);
				break;
			case NwRaidReceiveReward.ErrorType.TICKET_NOT_FOUND:
				//アラート;
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("warning_ticket_not_found"));
				//受取ボタンを非表示;
				reward_button.setActive(false);
				break;
			}
		}
	}


	//初回のみタッチハンド、攻撃ボタンの司会をあける;
	private void _prepareAttack(){
		// battle_button needs at least three entries, because index 2 is flagged for tutorial use
		// here.
		battle_button [2].is_tutorial_use = true;
		// Each run clones a new touch hand from the prefab field and places it at touch_hand_pos;
		// the clone is not parented or stored in a field.
		GameObject hand = GameObject.Instantiate(touch_hand) as GameObject;
		hand.transform.position = touch_hand_pos;
	}

	//消すーアセットが増えるのとアタッチした処理がメモリに載りっぱなしになるので destroyでリセット　遷移した所でどの道次が勝手に生成する為問題なし
	private void OnDestroy() {
		// When this screen is destroyed, the RAID_TREASURE_CHEST and AVATAR asset types are
		// cleared through AssetBundleManager. RAID_ENEMY is cleared in the scene-change callbacks
		// instead.
		AssetBundleManager.instance.clear (AssetType.RAID_TREASURE_CHEST);
		AssetBundleManager.instance.clear (AssetType.AVATAR);
	}

	//ラストアタックゲージ設定;
	private void setLastAttackGauge(float per) {
		//ゲージの割合;
		float rate = per / 100f;
		//パーセント表示の文言;
		string percentText = string.Format(TextManager.getText("pvp_battle_percent"), ((int)per).ToString());
		// per is a percentage: 75 gives a bar value of 0.75 and text built from "75" with the
		// pvp_battle_percent format. The int cast truncates, so 99.6 shows "99".
		last_attack_bar.Value = rate;
		last_attack_text.setTextValue(percentText);
		//100%未満ならパーセント表示、100%ならラベル表示;
		last_attack_text.gameObject.SetActive(per < 100f);
		// Below 100 only the percent text is shown, and at exactly 100 only the label is shown.
		last_attack_label.SetActive(per == 100f);
	}

}
