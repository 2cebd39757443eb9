/*
 * Plays background music (BGM), sound effects (SE) and voices through one scene-wide instance that
 * other code reaches via the static instance property. Awake builds pooled AudioSource channels
 * for effects and voices. BGM runs on the single bgmPlayer with coroutine fades, optional loop
 * points checked each frame in Update, and pause and resume tracked by a flag. Each play call
 * first checks the sound-enabled preference and the manner-mode flag, which a PluginManager
 * callback sets at startup and again when the app returns to the foreground. Output level is a
 * per-kind default multiplied by a user setting kept in PlayerPrefs, and playJingle lowers the BGM
 * until its effect channel goes quiet.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
	// マナーモードの設定 ON/OFF
	private bool isMannerMode;

	/// BGM ///
	public AudioSource bgmPlayer;
	/// <summary>
	/// True only between pauseBgm and resumeBgm or stopBgm; it lets stopBgm and resumeBgm act on a
	/// paused clip that no longer reports isPlaying.
	/// </summary>
	private bool        _bgm_pause;
	/// <summary>
	/// Indexed by the integer value of BgmType, so element order must match the enum values and the
	/// array must reach the highest value that is played.
	/// </summary>
	public AudioClip[]  bgm_list;

	/// <summary>
	/// Each value is an index into bgm_list; None also marks that no BGM is current, which playBgm
	/// compares against.
	/// </summary>
	public enum BgmType
	{
		Common        = 0,
		Quest         = 1,
		RaidBattle    = 2,
		None          = 3,

		// 追加分
		ALBAM                    = 4,
		AREA                     = 5,
		BGM_01                   = 6,
		BGM_COMPOSITION          = 7,
		DECK                     = 8,
		DEFAULT                  = 9,
		GROWTH                   = 10,
		GUILD                    = 11,
		HOME                     = 12,
		MENU                     = 14,
		RAID_BOSS                = 15,
		RESULT                   = 16,
		SOUND_CUE_FLAG           = 17,
		SYSTEM                   = 18,
		TITLE                    = 19,
		TRADITIONAL_SONG         = 20,
	}
	/// <summary>
	/// Compared by playBgm to skip a restart; stopBgm and a completed fade-out reset it to None, so
	/// the same type can be started again.
	/// </summary>
	private BgmType     _bgm_type;                                // BGMの再生タイプ
	/// <summary>
	/// Multiplied by bgm_volume to give the real level; with bgm_volume 0.5 the BGM plays at 0.15.
	/// </summary>
	private float       _default_bgm_volume = 0.3f;               // BGMのデフォルト音量
	private float       _default_fade_time = 1.0f;                // BGMのデフォルトフェード時間
	/// <summary>
	/// Held so stopBgm can cancel a fade-out still in progress; left running, the fade would later
	/// stop a BGM started after it and reset _bgm_type.
	/// </summary>
	private Coroutine   _fade_out_coroutine;                      // 実行中のフェードアウト処理

	/// SE ///
	public GameObject  sePlayer;
	/// <summary>
	/// Indexed by the integer value of SeType, so clips must sit at exactly those positions; the
	/// values from 100 up need an array of at least 167 elements.
	/// </summary>
	public AudioClip[] se_list;

	/// <summary>
	/// Values are positions in se_list rather than a dense range: they run 0 to 63, then None at
	/// 99, then continue from 100.
	/// </summary>
	public enum SeType
	{  
		BossBattleStart          = 0  , // ボスバトル開始時のSE：スタート
		BossBattleWin            = 1  , // ボスバトル開始時のSE：勝利
		BossBattleLose           = 2  , // ボスバトル開始時のSE：敗北
		SkillLevelUp             = 3  , // カードレベルアップ時：発動
		QuestLevelUp             = 4  , // スキルレベルアップ時：発動
		QuestClear               = 5  , // クエスト等クリア
		ResultGetReward          = 6  , // クエストリザルト内、報酬獲得
		CompositionFinish        = 7  , // 錬成完了
		ButtonTap                = 8  , // タッチ（大）
		SceneChange              = 9  , // 遷移（大）
		QuestTap                 = 10 , // タッチ（小）
		QuestReelSpin            = 11 , // スロット回転
		QuestReelMainStop        = 12 , // スロット押す
		QuestReelSubStop         = 13 , // スロット止まる
		QuestGetItem             = 14 , // 入手（上から一つ）
		QuestEnemy               = 15 , // 敵出現
		QuestCutIn               = 16 , // 第一声＆カットイン
		QuestRaidBoss            = 17 , // レイドボス出現
		BossCardFirst            = 18 , // ボスバトルカード第１撃
		BossCardSecond           = 19 , // ボスバトルカード第２撃
		BossCardThird            = 20 , // ボスバトルカード第３撃
		BossUseSkill             = 21 , // ボスバトルスキル
		BossStatusUp             = 22 , // ボスバトルステータスアップ
		BossDamage               = 23 , // ボスバトルダメージ
		BossInGuildMember        = 24 , // ボスバトルギルドメンバーカードイン
		ResultDrop               = 25 , // クエスト結果でカードドロップ
		ResultOpen               = 26 , // クエスト結果でカードを開く
		GachaStart               = 27 , // ガチャスタート
		GachaOpen                = 28 , // ガチャオープン
		GachaDrop                = 29 , // ガチャでカードをドロップさせる
		CompositionInsert        = 30 , // 錬成でカードをセットした時
		CompositionShake         = 31 , // 錬成でゆれる
		CompositionSteam         = 32 , // 錬成で蒸気
		CompositionFlash         = 33 , // 錬成で光る
		CompositionBlow          = 34 , // 錬成で吹っ飛ぶ
		QuestComplete            = 35 , // クエストコンプリート
		GachaHit                 = 36 , // ガチャがcashに当たったとき
		GachaWave                = 37 , // ガチャの波が低ランクカードに当たったとき
		GachaTears               = 38 , // ガチャのタマゴが割れる時
		QuestWalk                = 39 , // クエストの歩き
		QuestWeakEnemy           = 40 , // クエストの敵出現（ザコ存在）
		QuestMaterialIn          = 41 , // クエストの素材カード出現
		QuestMaterialOut         = 42 , // クエストの素材カードが消える
		RaidBtlAppear            = 43 , //　レイドバトル、クエスト出現
		RaidBtlAvoid             = 44 , //　レイドバトル、回避
		RaidBtlShield            = 45 , //　レイドバトル、回復
		RaidBtlCritical          = 46 , //　レイドバトル、クリティカル
		RaidBtlDisappear         = 47 , //　レイドバトル、消滅
		RaidBtlBossCardIn        = 48 , //　レイドボスカードIN		
		RaidBtlBossCardMov       = 49 , //　レイドボスカード移動	
		RaidEvoJingle            = 50 , //　レイド進化のファンファーレ
		RaidEvoLightning         = 51 , //　レイド進化の雷音
		BattleSPAttack           = 52 , //　バトル、SP攻撃（汎用）
		BattlePoison             = 53 , //　バトル、毒状態（汎用）
		BattleRecovery           = 54 , //　バトル、リカバリ（汎用）
		BattleLastAttack         = 55 , //　バトル、ラスト攻撃
		PvPRankUp                = 56 , //　PvPランクアップ時ファンファーレ
		BattleResultGauge        = 57 , //　バトルリザルト時、おぉ～って言う気合（経験値やギルド経験値反映されてゆくときの効果音）
		BattleStun               = 58 , // スタン
		BattleFireUp             = 59 , // ファイア援護
		BattleWaterUp            = 60 , // アクア援護
		BattleAirUp              = 61 , // エアリー援護
		BattleDarkness           = 62 , // 暗闇効果
		BattleConfusion          = 63 , // 混乱効果

		None                     = 99 ,

		// 追加分
		ANIME_GACHA_BALL_FALL    = 100,
		ANIME_GACHA_FLASH        = 101,
		ANIME_GACHA_IN           = 102,
		ANIME_GACHA_OPEN         = 103,
		ANIME_GACHA_PRE_HIT      = 104,
		AV0013                   = 105,
		AV0015                   = 106,
		AV0026                   = 107,
		AV0029                   = 108,
		BATTLE_CARD_BOSS_SLIDE   = 109,
		BATTLE_CHARA_SELECT      = 110,
		BATTLE_DAMAGE_ALLY       = 111,
		BATTLE_DAMAGE_ENEMY      = 112,
		BATTLE_DAMAGE_MEMBER     = 113,
		BATTLE_HEAL              = 114,
		BATTLE_PARAM_UP          = 115,
		BATTLE_RAIDBOSS_UPDEBUFF_VOICE = 116,
		BATTLE_STATUS_BLOCKED    = 117,
		BOSS_SUCCESS             = 118,
		COMP_ART_DMG             = 119,
		FLASH_CUTIN              = 120,
		GAMESTART                = 121,
		GS_SE_QST_ENEMY_ADVENT   = 122,
		GS_TYPE_FANFARE_02       = 123,
		GS_TYPE_FANFARE_03       = 124,
		JGLLEVELUP               = 125,
		JGL_RANK_UP              = 126,
		JINGLE_GETITEM           = 127,
		JNG_QUEST_GAMEOVER       = 128,
		JNG_QUEST_WIN            = 129,
		JNG_RESULT               = 130,
		JOB_SKILLUP              = 131,
		MAP_CHEST                = 132,
		MENU_SELECT              = 133,
		POSITIVE                 = 134,
		QUEST_ROULETTE_IN        = 135,
		QUEST_ROULETTE_STOP      = 136,
		QUEST_ST_RECOVERY        = 137,
		RAID_ATTACK2             = 138,
		RAID_BREAK               = 139,
		RAID_BTL_ATTACK2         = 140,
		RAID_BTL_CARD_SET1       = 141,
		RAID_BTL_CARD_SET3       = 142,
		RAID_BTL_DEF_APPEAR      = 143,
		RAID_BTL_DEF_ATTACK      = 144,
		RAID_BTL_DEF_COUNTER     = 145,
		RAID_BTL_DIE             = 146,
		RAID_BTL_SWAY            = 147,
		RAID_ENTRY               = 148,
		RAID_EVOLVE_GAUGE        = 149,
		REC_ZANKOKU01            = 150,
		RESULT_LABEL             = 151,
		RaidPlSlideIn            = 152,
		RaidPlStraightIn         = 153,
		SCORE                    = 154,
		SE0007                   = 155,
		SE0022                   = 156,
		SE0030                   = 157,
		SE0031                   = 158,
		SE0032                   = 159,
		SE0033                   = 160,
		SE0034                   = 161,
		SE0038                   = 162,
		SE_COMPOSITION_DECIDED_AVATAR = 163,
		STAMP_ABSORB             = 164,
		VS                       = 165,
		_VOICE_QUEST_CLEAR       = 166,
	}

	/// <summary>
	/// Indexed by VoiceType; the only declared type, None, plays element 0.
	/// </summary>
	public AudioClip[] voice_list;

	public enum VoiceType
	{
		None = 0,
	}

	/// <summary>
	/// Awake sets this to the most recently awakened manager, so other code can reach it without
	/// holding a reference.
	/// </summary>
	public static SoundManager instance { get; private set; }

	/// <summary>
	/// The channel pool must exist before any playSe or playVoice call. The manner-mode check hands
	/// a callback to PluginManager, and isMannerMode keeps its default of false until that callback
	/// runs.
	/// </summary>
	public void Awake(){
		instance = this;
		_initChannel ();
		_bgm_type = BgmType.None;
		PluginManager.checkMannerMode (CallbackCheckMannerMode);
	}

	// Update is called once per frame
	public void Update (){

		// ループ時間設定がある場合
		if (bgmPlayer && bgmPlayer.isPlaying && bgmPlayer.loop && _bgm_loop_st >= 0 && _bgm_loop_ed >= 0) {
			// Applies only when playBgmAtLoopPoint set both points. With 5 and 60, reaching 60 s
			// jumps back to 5 s, so the opening 5 s plays once and anything after 60 s is skipped.
			if (bgmPlayer.time >= _bgm_loop_ed) {
				bgmPlayer.time = _bgm_loop_st;
			}
		}
		// Restores the BGM level that playJingle lowered once the jingle channel finishes; with
		// bgm_volume 1 the level goes from 0.1 back to 0.3.
		if (_jingle_play_channel != -1 && !_seChannel[_jingle_play_channel].isPlaying) {
			bgmPlayer.volume = _default_bgm_volume * bgm_volume;
			_jingle_play_channel = -1;
		}
	}

	// 再生開始 (変えようとしてるBGMが今再生しているBGMと違う場合のみ再生開始する)
	public void playBgm(BgmType type, bool isLoop = true, float fadeTime = -1 ){
		// With sound off or manner mode on, a paused BGM is stopped outright so a later resumeBgm
		// cannot bring it back; nothing new starts.
		if ( !is_sound_enabled || isMannerMode ) {
			if(_bgm_pause){
				stopBgm ();
			}
			return;
		}
		// While that type is current, calling again with a different isLoop or fadeTime changes
		// nothing.
		if (_bgm_type == type) {
			// すでに同じBGM再生中の場合は再生しない
			return;
		}
		stopBgm ();
		float finalVolume = _default_bgm_volume * bgm_volume;
		_bgm_type = type;

		LHDebug.Log ("--->PlayBgm:" + type);
		// The clip starts at volume 0 and the fade-in coroutine raises it; a negative fadeTime
		// falls back to _default_fade_time.
		bgmPlayer.clip = bgm_list [(int)type];
		bgmPlayer.loop = isLoop;
		bgmPlayer.volume = 0.0f;
		// Clearing the loop points keeps a range left by playBgmAtLoopPoint from applying to this
		// clip.
		_bgm_loop_st = -1;
		_bgm_loop_ed = -1;
		bgmPlayer.Play ();

		// フェード時間が設定されていた場合
		StartCoroutine (_fadeInBgm (fadeTime, finalVolume));
	}

	// ループポイント指定つき
	public void playBgmAtLoopPoint(BgmType type, float st_sec, float ed_sec, float fadeTime = -1.0f)
	{
		// This method has no same-type check, so it restarts the clip even when that type is
		// already current.
		if (!is_sound_enabled || isMannerMode) {
			if(_bgm_pause){
				stopBgm ();
			}
			return;
		}
		stopBgm ();
		float finalVolume = _default_bgm_volume * bgm_volume;
		_bgm_type = type;

		bgmPlayer.clip = bgm_list [(int)type];
		bgmPlayer.volume = 0.0f;
		bgmPlayer.loop = true;
		// Both values are seconds within the clip, enforced by Update; ed_sec must exceed st_sec
		// for the jump to land earlier in the clip.
		_bgm_loop_st = st_sec;
		_bgm_loop_ed = ed_sec;
		bgmPlayer.Play ();

		// フェード時間が設定されていた場合
		StartCoroutine (_fadeInBgm (fadeTime, finalVolume));
	}

	#region フェードイン

	// 強制的にフェードインする(same BGM)
	private void fadeInBgm( float fadeTime = -1, float finalVolume = 0.0f ){
		// Fades whatever clip bgmPlayer already holds without restarting it; the default
		// finalVolume of 0 is not negative, so the fade ends silent unless a level is passed.
		StartCoroutine (_fadeInBgm (fadeTime, finalVolume));
	}

	// フェードイン処理
	IEnumerator _fadeInBgm(float fadeTime, float finalVolume){
		// フェード時間が指定されていない場合はデフォルトフェード時間
		if (fadeTime < 0) {
			fadeTime = _default_fade_time;
		}
		// 最終目標音量が指定されていない場合はデフォルト音量
		if (finalVolume < 0) {
			finalVolume = _default_bgm_volume;
		}

		float time = 0.0f;
		while (time < fadeTime) {
			// Linear ramp: with fadeTime 1 and finalVolume 0.3, a frame at time 0.5 sets 0.15.
			// Time advances only after the yield, so the first frame is silent.
			float tmpVolume = (time / fadeTime) * finalVolume;
			bgmPlayer.volume = tmpVolume;

			yield return null;
			
			// フェードイン時間のカウント
			time += Time.deltaTime;

			// 再生途中でFadeOutになった場合はnullになるので注意
			if( bgmPlayer == null )
				yield break;
		}
		// Set explicitly because the last loop frame stops just short of finalVolume.
		bgmPlayer.volume = finalVolume;
	}

	#endregion


	#region フェードアウト

	// 完全停止
	public void stopBgm()
	{
		// Cancelling a pending fade-out first keeps it from stopping a BGM that is started right
		// after this call.
		if (_fade_out_coroutine != null) {
			StopCoroutine (_fade_out_coroutine);
			_fade_out_coroutine = null;
		}
		// A paused clip reports isPlaying false, so the pause flag is checked too; resetting
		// _bgm_type lets the same type be played again.
		if ( bgmPlayer.isPlaying || _bgm_pause ){
			LHDebug.Log ("--->stopBgm");
			bgmPlayer.Stop ();
			_bgm_type = BgmType.None;
			_bgm_pause = false;
		}
	}

	// フェードアウトして再生停止する(指定時間)
	public void fadeOutBgm(float fadeTime /*Second!*/)
	{
		// A paused or stopped BGM is left as it is, and no coroutine handle is stored.
		if (!bgmPlayer.isPlaying) {
			return;
		}

		_fade_out_coroutine = StartCoroutine (_fadeOutBgm (fadeTime));
	}

	// フェードアウト処理
	IEnumerator _fadeOutBgm(float fadeTime)
	{
		float time = 0.0f;
		// The fade starts from the current level: from 0.3 with fadeTime 2, the level at 1 s is
		// 0.15.
		float firstVolume = bgmPlayer.volume;
		while (time < fadeTime) {
			float tmpVolume = (1.0f - (time / fadeTime)) * firstVolume;
			bgmPlayer.volume = tmpVolume;

			yield return null;
			
			// フェードアウト時間のカウント
			time += Time.deltaTime;

			// 再生途中でFadeOutになった場合はnullになるので注意
			if( bgmPlayer == null ) {
				yield break;
			}
		}
		// Stopping and the reset to None happen only if the fade reaches its end; stopBgm can
		// cancel it sooner.
		bgmPlayer.volume = 0.0f;
		bgmPlayer.Stop ();
		_bgm_type = BgmType.None;
		_fade_out_coroutine = null;
	}

	#endregion


	public bool isPlayingBgm() {
		return bgmPlayer.isPlaying;
	}

	// 再生中のBGMを停止する(再開できます)
	public void pauseBgm() {
		// Only a playing clip is paused, so the flag never marks a stopped BGM as resumable.
		if (isPlayingBgm ()) {
			bgmPlayer.Pause ();
			_bgm_pause = true;
		}
	}

	// 中断していたBGMを再生を再開する
	public void resumeBgm() {
		// Acts only after pauseBgm; the sound-enabled setter and the manner-mode callback also
		// call this.
		if (_bgm_pause) {
			bgmPlayer.Play ();
			_bgm_pause = false;
		}
	}

	// ループポイント系
	private float _bgm_loop_st = -1f;
	private float _bgm_loop_ed = -1f;


	#region Se

	/// <summary>
	/// At most six effects sound at once; playSe returns -1 when every channel is busy.
	/// </summary>
	static readonly int SE_CHANNEL_MAX = 6;

	private AudioSource[] _seChannel = new AudioSource[SE_CHANNEL_MAX];
	/// <summary>
	/// Index of the effect channel playing a jingle, or -1; Update watches it to restore the BGM
	/// level.
	/// </summary>
	private int           _jingle_play_channel = -1;

	/// <summary>
	/// With se_volume 0.8, an effect plays at 0.4.
	/// </summary>
	private  float        _default_se_volume = 0.5f;                // SEのデフォルト音量

	/// <summary>
	/// Each copy of sePlayer and voicePlayer is parented under this object and must carry an
	/// AudioSource, so both prefab fields must be assigned before Awake.
	/// </summary>
	private void _initChannel(){
		int i;
		for (i = 0; i < SE_CHANNEL_MAX; i++) {
			GameObject inst = (GameObject)GameObject.Instantiate (sePlayer);
			inst.transform.parent = this.gameObject.transform;
			AudioSource aSource = inst.GetComponent<AudioSource> ();
			_seChannel [i] = aSource;
		}
		for (i = 0; i < VOICE_CHANNEL_MAX; i++) {
			GameObject inst = (GameObject)GameObject.Instantiate (voicePlayer);
			inst.transform.parent = this.gameObject.transform;
			AudioSource aSource = inst.GetComponent<AudioSource> ();
			_voiceChannel [i] = aSource;
		}
	}

	// SEの再生開始
	// @param  type    : SEタイプ
	// @param is_loop  : SEを再生し続けるかどうか
	// @retrun channel_id : 再生したSEチャンネルid (制限チャンネル数を超えていた場合は-1)
	//  呼んだ場所で、SEが鳴り終わったを判定したい時はチャンネルIDを保持しておいて下さい。
	public int playSe(SeType type, bool is_loop = false ){
		
		if (!is_sound_enabled || isMannerMode) {
			return -1;
		}

		AudioClip aClip = se_list [(int)type];
		float finalVolume = _default_se_volume * se_volume;
		int rtn_channel_id = -1;
		// 検索順序
		int ch;
		// Channels are scanned in order and the first idle one is taken: with 0 and 1 busy and 2
		// idle, the effect plays on 2 and 2 is returned. If a busy channel before that already
		// plays the same clip and is still at time 0, the call returns -1 instead of doubling the
		// sound. Busy channels after the first idle one are not checked.
		for (ch = 0; ch < SE_CHANNEL_MAX; ch++) {
			AudioSource tmpSource = _seChannel [ch];
			if (tmpSource.isPlaying) {
				if (tmpSource.clip == aClip) {
					if (tmpSource.time == 0) {
						// 再生開始後、まだ0秒の場合
						// もしくは、音源が停止状態になっている場合 (音源停止状態が取得できずで再生が走る場合がある)
						return -1; // 何もしない
					}
				}
			} else {
				_seChannel [ch].clip = aClip;
				_seChannel [ch].volume = finalVolume;
				_seChannel [ch].loop = is_loop;
				_seChannel [ch].Play ();
				rtn_channel_id = ch;
				break;
			}
		}

		// -1 when every channel is busy; callers keep the id to poll isPlayingSe or to stop the
		// effect.
		return rtn_channel_id;
	}

	public void stopSe(int channel_id){
		// The range check in isPlayingSe makes -1 or any out-of-range id a no-op.
		if(isPlayingSe(channel_id))
		{
			_seChannel[channel_id].Stop();
		}
	}

	public void stopSeAll(){
		for (int i = 0; i < SE_CHANNEL_MAX; i++) {
			if (isPlayingSe (i)) {
				_seChannel [i].Stop ();
			}
		}
	}

	public bool isPlayingSe(int channel_id){
		// チャンネルIDが範囲内
		if (0 <= channel_id && channel_id < SE_CHANNEL_MAX) {
			return _seChannel [channel_id].isPlaying;
		} else{
			return false;
		}
	}

#endregion

#region Voice

	/// <summary>
	/// Two voice channels.
	/// </summary>
	static readonly int VOICE_CHANNEL_MAX = 2;

	private AudioSource[] _voiceChannel = new AudioSource[VOICE_CHANNEL_MAX];
	private  float        _default_voice_volume = 0.5f;                // ボイスのデフォルト音量
	
	public GameObject  voicePlayer;

	// VOICEの再生開始
	// @param  type    : VOICEタイプ
	// @retrun channel_id : 再生したVOICEチャンネルid (制限チャンネル数を超えていた場合は-1)
	//  呼んだ場所で、VOICEが鳴り終わったを判定したい時はチャンネルIDを保持しておいて下さい。
	public int playVoice(VoiceType type ){

		if (!is_sound_enabled || isMannerMode) {
			return -1;
		}

		AudioClip aClip = voice_list [(int)type];
		// Voice level uses the SE volume setting; there is no separate voice setting.
		float finalVolume = _default_voice_volume * se_volume;
		int rtn_channel_id = -1;
		// 色々例外処理が複雑になるため同じボイスは
		// 同じチャンネルに被せるようにした。
		int ch;
		// Each call writes the clip to every voice channel and restarts all of them, so a new
		// voice cuts off whatever was playing and the returned id is the last channel, 1.
		for (ch = 0; ch < VOICE_CHANNEL_MAX; ch++) {
			_voiceChannel [ch].clip = aClip;
			_voiceChannel [ch].volume = finalVolume;
			_voiceChannel [ch].loop = false;
			_voiceChannel [ch].Play ();
			rtn_channel_id = ch;
		}

		return rtn_channel_id;
	}
	
	public void stopVoice(int channel_id){
		if(isPlayingVoice(channel_id))
		{
			_voiceChannel[channel_id].Stop();
		}
	}
	
	public void stopVoiceAll(){
		for (int i = 0; i < VOICE_CHANNEL_MAX; i++) {
			if (isPlayingVoice (i)) {
				_voiceChannel [i].Stop ();
			}
		}
	}

	public bool isPlayingVoice(int channel_id){
		// チャンネルIDが範囲内
		if (0 <= channel_id && channel_id < VOICE_CHANNEL_MAX) {
			return _voiceChannel [channel_id].isPlaying;
		} else{
			return false;
		}
	}



	#endregion


	#region ビビリングのやつ

	// ocarinaのjingle
	public void playJingle(SeType type)
	{
		// BGM is lowered to 0.1 times bgm_volume only when the effect got a channel, and Update
		// restores it after the effect ends. A second jingle before the first ends replaces the
		// tracked channel.
		_jingle_play_channel = playSe (type);
		if (_jingle_play_channel != -1) {
			bgmPlayer.volume = 0.1f * bgm_volume;
		}
	}

	#endregion

	#region 設定
	
	private string _sound_enabled     = "SoundManager_enabled";    // PlayerPrefsのKEY
	public bool is_sound_enabled{
		get{
			// A missing key reads as 1, so sound is on after a fresh install.
			return PlayerPrefs.GetInt(_sound_enabled, 1) == 1;
		}
		set{
			// Turning sound on resumes only a paused BGM; turning it off pauses the BGM rather
			// than stopping it, so the track can continue later.
			if(value){
				PlayerPrefs.SetInt(_sound_enabled, 1);
				resumeBgm();
			} else {
				PlayerPrefs.SetInt(_sound_enabled, 0);
				pauseBgm();
				stopSeAll();
				stopVoiceAll();
			}
		}
	}

	/// BGM音量
	private string  _bgm_volume_name = "SoundManager_bgm_volume";    // PlayerPrefsのKEY
	public float bgm_volume{
		get{
			return PlayerPrefs.GetFloat(_bgm_volume_name, 1.0f);
		}
		set{
			// The stored value is clamped to the 0 to 1 range.
			PlayerPrefs.SetFloat(_bgm_volume_name, Mathf.Clamp(value,0,1));
			bgmPlayer.volume = value * _default_bgm_volume;
		}
	}

	/// SE音量
	private string  _se_volume_name = "SoundManager_se_volume";    // PlayerPrefsのKEY
	public float se_volume{
		get{
			return PlayerPrefs.GetFloat(_se_volume_name, 1.0f);
		}
		set{
			PlayerPrefs.SetFloat(_se_volume_name, Mathf.Clamp(value,0,1));
			int i;
			// Updates every effect channel, including any that is playing now.
			for (i = 0; i < SE_CHANNEL_MAX; i++) {
				_seChannel [i].volume = _default_se_volume * value;
			}
		}

	}

	#endregion
	
	#region マナーモード

	//マナーモードチェックコールバック
	void CallbackCheckMannerMode(bool isMannerMode)
	{
		// Stored first, so play calls made from now on see the new state.
		this.isMannerMode = isMannerMode;

		//マナーモードONで実行中の音を止める
		if (false == isMannerMode)
		{
			// Leaving manner mode resumes a paused BGM only while sound is enabled; effects and
			// voices that were stopped are not restarted.
			if (this.is_sound_enabled)
			{
				this.resumeBgm();
			}
		}
		else
		{
			this.pauseBgm();
			this.stopSeAll();
			this.stopVoiceAll();
		}
		LHDebug.Log("isMannerMode:" + isMannerMode);
	}

	//コールバックが最小化中呼べないので、ゲーム復帰時にマナーモード再チェック
	void OnApplicationPause(bool pause)
	{
		// Runs when the app returns to the foreground (pause is false).
		if (!pause)
		{
			PluginManager.checkMannerMode(this.CallbackCheckMannerMode);
		}
	}

	#endregion
}
