/*
 * Runs the quest board scene. Once the game controller is ready, it loads the quest from a fresh
 * fetch or from an unfinished quest and builds the map, roulette, header and stamp display from
 * it. A roulette push blocks the UI, spins the roulette and sends the move request; once both the
 * minimum wait and the response are done, it stops the roulette on the server's die, moves the
 * character, plays the actions and any level-up, then restores the UI. An idle timer counts
 * seconds and refetches quest data after the server's reload interval, leaving the scene if the
 * step no longer matches. Failure callbacks turn server error types into popups and scene changes,
 * and a ticker cycles through the notice titles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestManager : MonoBehaviour {
	//配置データ
	private NwDataQuestData 		_quest_data;

	// マス移動
	[HideInInspector]
	public QuestMapCreater 			creater;
	
	// ルーレット
	[HideInInspector]
	public QuestRoulette 			roulette;

	//共通UI
	public HeaderManager			header;

	//マップ生成用データ
	public QuestManager.MapData 	map_data;

	//タッチマネージャ
	public TouchManager				touch_manager;

	//残りマス数
	public LHNumber 				rest_count;

	//ズームボタン
	public LHSpriteManager 			zoom_button;
	
	//リタイアボタン
	public LHButton 				retire_button;

	//タッチスクリーン
	public GameObject 				touch_screen;

	//アクションマネージャ
	public QuestActionManager		action_manager;

	//スタミナ回復マネージャ
	public QuestRecoveryManager 	recovery_manager;

	//演出用時間調整
	public float					wait_for_camera_move;		//カメラが戻るまでにかかるエフェクトの実行時間
	/// <summary>
	/// Delay between startRoll and sending the move request.
	/// </summary>
	public float					wait_for_start_connect;		//ルーレット開始から処理開始までにかかる時間
	/// <summary>
	/// Minimum time before a response may be processed; _is_waiting stays true until it elapses,
	/// even if the server answers sooner.
	/// </summary>
	public float					wait_for_min_connect;		//通信に掛かる時間
	public float					wait_for_after_action;		//通信終了からアクション開始までにかかる時間
	public float					wait_for_tap_time;			//タップ判定を受付にかかる時間
	public float					wait_for_blank_effect;		//空き演出が掛かる待機時間

	//通信用
	private NwContinentQuest		_cmd_continent_quest;		//大陸とクエストの通信コマンド
	private NwDataContinentQuest	_continent_quest;			//クエスト情報
	private NwQuestAction			_cmd_quest_action;			//クエスト移動の通信コマンド
	private NwDataQuestAction		_quest_action;				//スタンプ情報
	private NwSDataViewerStatusHeader	_viewer_data;			//ビューワのステータス情報
	/// <summary>
	/// Incremented once per second by _callTimeProgress and by the suspended seconds on resume;
	/// reset when the roulette is pushed and after a successful reload.
	/// </summary>
	private int						_leave_time;				//放置時間（秒）
	/// <summary>
	/// Stops the idle timer from counting or sending more requests while a reload is pending;
	/// cleared on reload success or failure, but left set when the reload leads out of the scene.
	/// </summary>
	private bool					_is_reload_connect;			//放置通信中か
	private int 					_cur_stamina;				//現在のスタミナ
	/// <summary>
	/// True from a roulette push until the minimum connect time passes; _finishConnection spins on
	/// it before using the response.
	/// </summary>
	private bool					_is_waiting;				//通信待ちを待機するためのフラグ
	/// <summary>
	/// Sent with each move request and replaced by the response's step; the idle reload compares it
	/// with the server's now_step.
	/// </summary>
	private int 					_cur_step;					//マップの現在マス
	private NwSDataQuestRecoveryItem[] _recovery_items;			//最大スタミナ回復アイテム

	//ニュース
	public GameObject				news_label;
	public SpriteText				news_text;
	public float					news_stop_time;
	private SpriteText[]			_news_texts;
	private int 					_news_num;
	private int						_target_news_id;

	//自分のステータス取得用
	private NwUserMypage			_cmd_user_mypage;		//マイページコマンド
	private NwDataUserMypage		_user_mypage;			//マイページ情報
	/// <summary>
	/// Chooses where _setNews reads notices from: the freshly fetched viewer, or the
	/// unfinished-quest command's viewer.
	/// </summary>
	private bool					_is_from_areamap;

	//カメラの状態管理
	private bool 					_is_camera_default = true;

    //---------------------------------------------------------------------------------------
    // 初期化
	private void Awake() {
		// Kept hidden until _staminaShortage shows it.
		recovery_manager.gameObject.SetActive(false);
	}

	private IEnumerator Start() {
		// Polls once per frame until the controller is ready.
		while (GameController.is_ready == false) {
			yield return 0;
		}
		// BGM再生
		SoundManager.instance.playBgm(SoundManager.BgmType.Quest);

		FooterManager.instance.show ();

		// クエストデータ最新取得
		if (UserData.is_from_areamap) {
			// The flag is copied before being cleared, so _setNews can still tell which data
			// source was used.
			_is_from_areamap = UserData.is_from_areamap;
			// リセット宣言
			UserData.is_from_areamap = false;
			_getQuestData();
		} else {
			// The tutorial message checks only run on this path.
			_getUnfinished();

			TutorialManager.instance.checkMsg(1, 0.5f);
			TutorialManager.instance.checkMsg(22, 0.5f);
			TutorialManager.instance.checkMsg(40, 0.5f);
		}
		_leave_time = 0;
		_setNews ();
		
		// The idle timer runs only after the tutorial has ended: first tick after 1s, then every
		// second.
		if(TutorialManager.isEnd()) {
			InvokeRepeating("_callTimeProgress", 1f, 1.0f);
		}
	}
	
	// クエスト情報を配置する
	private void _setImages() {
		// マス生成用データ設定
		map_data.tip_num = _quest_data.total_step;
		// The remaining count is tip_num minus cur_index, e.g. total_step 30 and now_step 12 show
		// 18.
		map_data.cur_index = _quest_data.now_step;
		map_data.seed = _quest_data.map_seed;
		map_data.dice_numbers = _quest_data.dice;

		// マス生成
		creater.createMap(map_data, _quest_data.steps);

		//アバター設定
		creater.setAvatar(_viewer_data);

		// ルーレット最新化
		roulette.init(map_data.dice_numbers);

		//残りマス最新化
		rest_count.setNumber(map_data.tip_num - map_data.cur_index);

		//スタンプ状況設定
		action_manager.stamp_manager.setData(_quest_data.stamp_materials, _quest_data.stamp_completed_count);

		//背景
		setBackGround ();
		
		// The load effect is released only after the map and background are set up.
		LoadEffectManager.instance.release();
	}

	public void setBackGround() {
		BackGroundManager.instance.setQuestBg (_quest_data.back_ground.id, _quest_data.back_ground.image_version);
	}

	//スタミナ更新
	public void updateStamina(int stamina) {
		// Sets the local value; the header animates to it.
		_cur_stamina = stamina;
		StartCoroutine(header.updateCurStamina(_cur_stamina, -1));
	}

	//リタイア
	protected void cb_pushRetire() {
		NwQuestConfig.is_area_select = true;
		SceneManager.instance.startTopConnect("AreaMap");
	}

    //ルーレットを押して移動を開始する
    protected void cb_pushQuest()
    {
		// Pushes are ignored while the camera is animating.
		if (creater.isCameraAnimation()) {
			return;
		}

		// The idle timer resets even when the push then fails on stamina.
		_leave_time = 0;

		//スタミナ足りない場合
		if(_cur_stamina < _quest_data.stamina_cost) {
			_staminaShortage();
			return;
		}

		_is_waiting = true;
		FooterManager.instance.block();
		header.setActiveButtons(false);
        touch_manager.setBlock();
        zoom_button.setAnim(0, 0);        
        zoom_button.setActive(false);
        touch_screen.SetActive(false);
		retire_button.setActive(false);
		setNewsTextColor(false);
		// The camera is forced back to default, so the zoom flag is resynced below.
		creater.setDefaultCameraPos();
		news_label.GetComponent<LHButton>().setActive (false);

		_is_camera_default = true;

		StartCoroutine(_startAnim());
    }

	private IEnumerator _startAnim () {
		//ルーレット開始
		roulette.startRoll();
		//ルーレットを回し終えるまで待機
		yield return new WaitForSeconds(wait_for_start_connect);	//ルーレット停止時点
		//通信開始
		_connect();
		//通信終了待機（最小時間）
		yield return new WaitForSeconds(wait_for_min_connect);
		// If the response already arrived, this releases _finishConnection; if it comes later, it
		// proceeds at once.
		_is_waiting = false;
	}

	/// <summary>
	/// Gray while the UI is blocked, white when _reset restores it.
	/// </summary>
	private void setNewsTextColor(bool flg) {
		if(_news_texts != null) {
			for(int i = 0 ; i < _news_texts.Length ; i++) {
				_news_texts[i].SetColor(flg ? Color.white : Color.gray);
			}
		}
	}

	//通信開始
	private void _connect () {
		// The shared command object is reset before new callbacks are attached. Success runs
		// _finishConnection and failure runs cb_questActionFailed.
		_cmd_quest_action = NetworkManager.instance.getNwQuestAction();
		_cmd_quest_action.resetCmd();
		_cmd_quest_action.setCallBack(delegate() {
			StartCoroutine(_finishConnection());
		}, cb_questActionFailed);
		_cmd_quest_action.setHideIndicator ();
		// Sends the step this client believes it is on and the current dice numbers.
		_cmd_quest_action.execCmd(NwQuestConfig.cur_quest_id, _cur_step, map_data.dice_numbers);
	}

    private IEnumerator _finishConnection() {
        while (_is_waiting) {
            yield return 0;
        }
		// Doubles game speed while the roulette stops on the server's die; it is restored once the
		// roulette animation ends.
		Time.timeScale = 2f;

        //通信を保存
        _quest_action = _cmd_quest_action.getData();
        action_manager.setActionData(_quest_action);

		//スタミナを最新化
		updateStamina (_cur_stamina - _quest_data.stamina_cost);

		//経験値バー
		if (_quest_action.levelup_before != null && _quest_action.levelup_after != null) {
			// On a level-up the bar fills to 100; otherwise it shows the viewer's exp percentage.
			StartCoroutine(header.updateCurExp(100));
		} else {
			StartCoroutine(header.updateCurExp(_cmd_quest_action.getViewer().detail.exp_percentage));
		}

		_cur_step = _quest_action.step;

		// ルーレット停止
		roulette.stopRoll(_quest_action.die);
		while (roulette.is_animation) {
			yield return 0;
		}
		Time.timeScale = 1f;

		// 主人公移動
		yield return StartCoroutine(creater.moveChara(_quest_action.die));

		//アクション再生
		yield return StartCoroutine(action_manager.actionGetLabel());

		//レベルアップ
		if (_quest_action.levelup_before != null && _quest_action.levelup_after != null) {
			// Only reached when both before and after level data are present.
			KPIManager.setUserLevel(_quest_action.levelup_after.level);
			yield return StartCoroutine(action_manager.actionLevelup());
		}

		//次アクション開始までの待機
		yield return new WaitForSeconds(wait_for_after_action);

		// Plays the action for the landed tile, then calls _finishEffect.
		action_manager.action(_finishEffect);
	}

	//エフェクト終了まで
	private void _finishEffect () {
		//ヘッダー最新化
		header.updateData(_cmd_quest_action.getViewer());
		
		//スタミナ再計算
		_cur_stamina = _cmd_quest_action.getViewer().detail.stamina;
		// Header and stamina are updated from the response before the camera returns and input is
		// re-enabled.
		StartCoroutine(_endEffect());
	}

	private IEnumerator _endEffect () {
		//カメラ切替(BGM)終了待機
		yield return new WaitForSeconds(wait_for_camera_move);
		
		//カメラ初期位置設定
		creater.updateCameraPos();

		//タップ受付までの待機
		yield return new WaitForSeconds(wait_for_tap_time);

		// Input comes back only after both waits, so taps during the camera return are not
		// accepted.
		_reset();
		
		//スタンプ紹介チュートリアル
		TutorialManager.instance.checkMsg(3, 0f);
		// Tutorial messages are checked after the UI is unblocked.
		TutorialManager.instance.checkMsg(2, 0f);
	}

	/// <summary>
	/// Undoes the blocking in cb_pushQuest. The zoom animation and camera are not touched here,
	/// since cb_pushQuest already reset them to default.
	/// </summary>
	private void _reset() {
		FooterManager.instance.unBlock();
		header.setActiveButtons(true);
		touch_manager.setUnBlock();
		zoom_button.setActive (true);
		retire_button.setActive (true);
		news_label.GetComponent<LHButton>().setActive (true);
		setNewsTextColor(true);
		touch_screen.SetActive (true);
	}

    //ズームを押してカメラ位置を変える
    protected void cb_pushZoom()
    {
		// Toggles only if the creater accepts the change; the button frame becomes 1 when leaving
		// the default view and 0 when returning.
		if (creater.changeCameraPos(!_is_camera_default)) {
			zoom_button.setAnim(0, _is_camera_default ? 1 : 0);
			_is_camera_default = !_is_camera_default;
		}
    }
    
    //---------------------------------------------------------------------------------------
    // データ取得
	private void _getQuestData() {
		// Reads data the command already holds; no request is sent here. On null it raises a data
		// assert and returns before the viewer or map is set.
		NwQuestData cmd = NetworkManager.instance.getNwQuestData();
		_quest_data = cmd.getData();
		if (null == _quest_data) {
			AssertManager.instance.setAssertType(AssertManager.AssertType.DATA);
			return;
		}
		//ビューワーデータ取得
		_viewer_data = cmd.getViewer();
		
		// クエストデータ初期設定
		_setInitData();
		// Reset only after its data and viewer have been copied out.
		cmd.resetCmd();
	}
	
	private void _getUnfinished() {
		NwQuestUnFinished cmd = NetworkManager.instance.getNwQuestUnFinished();
		_quest_data = cmd.getData();
		if (null == _quest_data) {
			AssertManager.instance.setAssertType(AssertManager.AssertType.DATA);
			return;
		}
		//ビューワーデータ取得
		_viewer_data = cmd.getViewer();
		// クエストデータ初期設定
		_setInitData();
		cmd.resetCmd();
	}

	/// <summary>
	/// Caches the quest and continent ids for other scenes, then fills the header before building
	/// the map.
	/// </summary>
	private void _setInitData() {
		// キャッシュに取っておく
		UserData.cur_continent_id = _quest_data.continent_id;
		NwQuestConfig.cur_quest_id = _quest_data.id;
		_cur_step = _quest_data.now_step;
		_cur_stamina = _viewer_data.detail.stamina;
		_recovery_items = _viewer_data.recover_stamina_items;
		header.setData(_viewer_data);
		_setImages();
	}

	//--------------------------
	//通信エラーの処理
	private void cb_questActionFailed(NetworkManager.NetworkError error) {
		// Only INCONSISTENT errors are inspected by type; any other error goes straight to the
		// blank effect.
		if (error == NetworkManager.NetworkError.INCONSISTENT) {
			switch(_cmd_quest_action.getError()) {
			case NwQuestAction.ErrorType.FORBIDDEN:
				PopUpWindowManager.Instance.setCallback(delegate() {
					_returnAreaMap();
				}, null);
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_quest_forbidden"));
				break;
			case NwQuestAction.ErrorType.STAMINA_SHORTAGE:
				_staminaShortage();
				break;
			// Both step errors restart the Quest scene so it reloads the server's position.
			case NwQuestAction.ErrorType.INVALID_STEP:
			case NwQuestAction.ErrorType.NO_MORE_STEP:
				PopUpWindowManager.Instance.setCallback(delegate() {
					SceneManager.instance.startTopConnect("Quest", true);
				}, null);
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_quest_invalid_step"));
				break;
			case NwQuestAction.ErrorType.BOSS_EMERGED:
				PopUpWindowManager.Instance.setCallback(delegate() {
					_emergedBoss();
				}, null);
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_quest_boss_emerged"));
				break;
			}
		} 
		// Runs for every failure, stopping the roulette and re-enabling the UI under any popup.
		StartCoroutine(_blankEffect());
	}

	private void _emergedBoss() {
		NwQuestBossData cmd = NetworkManager.instance.getNwQuestBossData();
		cmd.setCallBack(delegate() {
			LoadEffectManager.instance.create(delegate() { 
				SceneManager.instance.load("QuestBoss");
			}, -1f);
		}, delegate(NetworkManager.NetworkError err) {
			// Only NOT_FOUND gets a popup; other boss-data errors do nothing here.
			if (err == NetworkManager.NetworkError.INCONSISTENT) {
				NwQuestBossData.ErrorType error = cmd.getError();
				switch(error) {
				case NwQuestBossData.ErrorType.NOT_FOUND:
					PopUpWindowManager.Instance.setCallback(delegate() {
						SceneManager.instance.startTopConnect("AreaMap", true);
					}, null);
					PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_quest_boss_not_found"));
					break;
				}
			}
		});
		cmd.execCmd(NwQuestConfig.cur_quest_id);
	}
	
	//放置タイマー
	protected void _callTimeProgress() {
		// No counting while a reload or any other request is in flight.
		if (_is_reload_connect || NetworkManager.instance.is_connecting) {
			return;
		}
		_leave_time++;
		// E.g. with reload_seconds 60, the reload fires on the tick that brings _leave_time to 61.
		if (_leave_time > NetworkManager.instance.getNwConfiguration().getData().reload_seconds) {
			_is_reload_connect = true;
			NwQuestData cmd = NetworkManager.instance.getNwQuestData();
			cmd.setCallBack(delegate() {
				// マス移動があってるか
				if (_cur_step == cmd.getData().now_step) {
					//クエストデータ最新化
					_quest_data = cmd.getData();
					_viewer_data = cmd.getViewer();
					_cur_stamina = _viewer_data.detail.stamina;
					header.setData(_viewer_data);
					_leave_time = 0;
					_is_reload_connect = false;
				} else if(cmd.getData().quest_enemy_emerged_flag == false) {
					// Set so the reloaded Quest scene fetches fresh quest data instead of the
					// unfinished one.
					UserData.is_from_areamap = true;
					PopUpWindowManager.Instance.setCallback(delegate() {
						LoadEffectManager.instance.create(delegate() { 
							SceneManager.instance.load("Quest");
						}, -1f);
					}, null);
					PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_quest_invalid_step"));
				} else {
					// フラグ立ってたら
					PopUpWindowManager.Instance.setCallback(delegate() {
						SceneManager.instance.startTopConnect("QuestBoss", true);
					}, null);
					PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_quest_invalid_step"));
				}
			}, delegate(NetworkManager.NetworkError err) {
				// On failure only the flag is cleared; _leave_time stays above the limit, so the
				// next tick retries.
				_is_reload_connect = false;
			});
			cmd.execCmd(NwQuestConfig.cur_quest_id);
		}
	}

	/// <summary>
	/// Suspended time counts as idle time, so a long pause can trigger a reload on the next tick.
	/// </summary>
	protected void OnApplicationPause(bool pause) {
		if(pause) {
			TimeManager.saveNowTime();
		} else {
			var dif = TimeManager.getSuspendTime();
			_leave_time += dif;
		}
	}

	//マス空き演出
	private IEnumerator _blankEffect () {
		// Stops the roulette without a server die, then restores the UI.
		roulette.interruptRoll();
		while (roulette.is_animation) {
			yield return 0;
		}

		_reset();
	}

	private void _staminaShortage() {
		recovery_manager.gameObject.SetActive (true);
		recovery_manager.setData(_recovery_items);
	}

	/// <summary>
	/// Textures are cleared before the continent list request; the area map loads asynchronously
	/// once it succeeds.
	/// </summary>
	private void _returnAreaMap() {
		NwQuestConfig.is_area_select = true;
		_releaseTextures ();
		NwContinentList cmd = NetworkManager.instance.getNwContinentList();
		cmd.setCallBack(delegate() {
			LoadEffectManager.instance.create(delegate() { 
				SceneManager.instance.loadAsync("AreaMap", string.Empty, string.Empty, true, false);
			}, -1f);
		}, delegate(NetworkManager.NetworkError error) {} );
		cmd.execCmd();
	}

	private void _loadLatest() {
		NwQuestUnFinished cmd = NetworkManager.instance.getNwQuestUnFinished();
		cmd.setCallBack(delegate() {
			_getUnfinished();
		}, cb_questUnfinishedFailed);
		cmd.execCmd();
	}

	private void _releaseTextures() {
		AssetBundleManager.instance.clear(AssetType.ITEM_TEXTURE);
		AssetBundleManager.instance.clear(AssetType.OBJ_TEXTURE);
		AssetBundleManager.instance.clear(AssetType.QUEST_MAP_OBJECT_TEXTURE);
		AssetBundleManager.instance.clear(AssetType.QUEST_MAP_TIP_TEXTURE);
		AssetBundleManager.instance.clear(AssetType.QUEST_MAP_BG_TEXTURE);
	}

	//データ取得失敗処理
	protected void cb_questUnfinishedFailed(NetworkManager.NetworkError error) {
		NwContinentList cmd = NetworkManager.instance.getNwContinentList();
		cmd.setCallBack(delegate() {
			LoadEffectManager.instance.create(delegate() { 
				SceneManager.instance.load("AreaMap");
			}, -1f);
		}, delegate(NetworkManager.NetworkError err) {} );
		cmd.execCmd();
	}

	//ニュース関連
	private void _setNews() {
		NwSDataViewerStatusHeader viewer;
		if (_is_from_areamap) {
			viewer = _viewer_data;
		} else {
			viewer = NetworkManager.instance.getNwQuestUnFinished ().getViewer ();
		}

		// Without notices, no ticker is started and _news_texts stays null.
		if (viewer== null || viewer.notices == null){
			return;
		}

		_news_num = viewer.notices.Length;

		if (_news_num == 0) {
			return;
		} 

		_news_texts = new SpriteText[_news_num];
		for (int i = 0; i < _news_num; i++) {
			// Each title gets its own clone of news_text under news_label.
			_news_texts [i] = Instantiate(news_text) as SpriteText;
			_news_texts [i].transform.parent = news_label.transform;
			_news_texts[i].Text = viewer.notices[i].title;
		}

		_target_news_id = 0;
		// E.g. news_stop_time 5: in at 0, 5, 10…; out at 3.5, 8.5…, 1.5s before the next one comes
		// in.
		InvokeRepeating ("cb_newsIn", 0.0f, news_stop_time);
		InvokeRepeating ("cb_newsOut", news_stop_time-1.5f, news_stop_time);
	}

	protected void cb_newsIn () 
	{
		_news_texts [_target_news_id].GetComponent<Animation> ().Play ("NewsTextIn");
	}
	
	protected void cb_newsOut () 
	{
		_news_texts [_target_news_id].GetComponent<Animation> ().Play ("NewsTextOut");
		// Advances after the out animation and wraps, e.g. with 3 notices: 0, 1, 2, 0.
		_target_news_id = _target_news_id +1 >= _news_num ? 0 : _target_news_id +1;
	}

	protected void cb_pushNotice () 
	{
		SceneManager.instance.startTopConnect ("Notice");
	}

    //---------------------------------------------------------------------------------------
    // データ構造
    [System.Serializable]
    public class MapData
    {
		public int tip_num;
		public int cur_index;
		/// <summary>
		/// progress_rate, line_num and curve_rate are not written by this class, so they keep the
		/// serialized map_data values.
		/// </summary>
		public float progress_rate;
		public int line_num;
		public int curve_rate;
		/// <summary>
		/// Copied from the quest data, shown on the roulette and sent with every move request.
		/// </summary>
		public int[] dice_numbers;
		public int seed;
    }    
}
