/*
 * Plays back a raid, quest boss or PvP battle whose outcome is already held in the RaidManager
 * script: the opening and card-entry effects, passive skills, the first-move reveal, each logged
 * turn, an optional last attack, and then the win or lose sequence. Control runs as one chain of
 * coroutines started from play(). Each coroutine yields to the next, so animations, sounds and
 * tutorial pauses stay in order. Shared RaidManager fields carry life points, status and player
 * data. Several steps wait on bool fields that callbacks from other objects set, such as the
 * first-move animation, the last-attack window and the finish request to the server. After that
 * request returns, a tap moves on to item rewards or the result scene, which destroys this object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

/// <summary>
/// Needs a GameObject named Raid holding a RaidManager. The exception is when the loaded scene has
/// the same name as this GameObject; then a debug RaidManager is created instead.
/// </summary>
public class RaidBattleManager : MonoBehaviour {

    // テスト用RaidManager
    public RaidManager debug_manager;

    // カード管理
    public RaidCardManager card_manager;

    // UI演出管理
    public RaidBattleUIManager ui_manager;

    // 特殊演出管理
    public RaidBattleEffectManager effect_manager;

    // プレイヤー
    public LHSimpleSprite player_sprite;
    /// <summary>
    /// _setUnitTexture positions avatar_trans from avatar_center_pos, offset by the loaded avatar's
    /// center point and multiplied by avatar_scale.
    /// </summary>
    public Transform avatar_trans;
    public Vector3 avatar_center_pos;
    public float avatar_scale;

    // エネミー
    public Transform enemy_transform;
    public LHSimpleSprite enemy_sprite;
    /// <summary>
    /// Used only for the PvP opponent, whose avatar is scaled and offset around pvp_enemy_pos in
    /// _setEnemyTexture.
    /// </summary>
    public float pvp_enemy_scale_rate;
    public Vector3 pvp_enemy_pos;

    /// <summary>
    /// normal_material is applied once the appearance fade ends. mask_material is applied by the
    /// defeat effect just before the enemy fades out.
    /// </summary>
    public Material normal_material;
    public Material mask_material;

    /// <summary>
    /// Hidden by _stopSkip, which also resets Time.timeScale to 1.
    /// </summary>
    public LHSpriteManager skip_button;
    public Animation board_anim;

    /// <summary>
    /// Shown only while the result screen waits for the tap that Update turns into _nextStep.
    /// </summary>
    public GameObject touch_screen;
    public GameObject help_message;

    // ダメージ表示の親オブジェクト
    public GameObject damage_effect_target;

    // 勝利演出用アニメ
    public Transform[] win_effects;
    public GameObject win_effect_target;

    // 友情カットイン用
    public AnimSceneLogic cutin_anim;
    public LHSimpleSprite cutin_sprite;
    /// <summary>
    /// Filled in the avatar load callback and handed to the first-move reveal; it stays null until
    /// that load completes.
    /// </summary>
    Texture2D _player_texture;
    /// <summary>
    /// cutin_scale and cutin_under_height size and crop the friend cut-in texture in _prepareCutin.
    /// </summary>
    public float cutin_scale;
    public float cutin_under_height;
    /// <summary>
    /// Cached by the first completed enemy load, so later _setEnemyTexture calls reuse it instead
    /// of loading again.
    /// </summary>
    Texture2D _enemy_texture;
    public LHNumber cutin_damage;
    public SpriteText cutin_text;

    public Animation start_anim;
    public Animation win_anim;
    public Animation lose_anim;

    /// <summary>
    /// The RaidManager that owns the battle data: life points, player, enemy or opponent, the
    /// script logs and the final status. Found by name in play(), or created in debug mode.
    /// </summary>
    private RaidManager _parent;
    private AnimeManager _anim;

    /// <summary>
    /// Set once a result sequence is ready for a tap. Update clears it on the first mouse press, so
    /// _nextStep runs once per arming.
    /// </summary>
    bool _is_next_step = false;
    /// <summary>
    /// Index into enemy_wait_anims for the enemy idle loop that playEnemyAnim returns to.
    /// </summary>
    int _enemy_wait_anim_id = 0;

    /// <summary>
    /// skip_time_scale_rate is the time scale _startSkip applies. destroy_time_scale_rate is both
    /// the starting scale and the step size of _slowmotion.
    /// </summary>
    public float skip_time_scale_rate;
    public float destroy_time_scale_rate;
    /// <summary>
    /// wait_for_slow delays the start of slow motion; slow_time scales how long each slow-motion
    /// step lasts.
    /// </summary>
    public float wait_for_slow;
    public float slow_time;

    // 先手選択演出
    public FirstSelectAnimManager first_sel_anim;
    /// <summary>
    /// Instance created in _playSelectFirst and told to destroy its animation when the battle-start
    /// animation begins.
    /// </summary>
    FirstSelectAnimManager first_sel_obj;
    /// <summary>
    /// In-scene yes/no window for the last attack, shown by _showLastAttackWindow and hidden by
    /// either answer.
    /// </summary>
    public LastAttackManager last_atk_obj;
    public LastAttackAnimManager last_atk_anim;
    public GameObject last_atk_gauge;
    public RaidBtlBadStatusManager buf_manager;

    // 各フェーズ内の時間調整用
    public float waiting_for_anim_time;
    /// <summary>
    /// These durations go to WaitForSeconds and the animation helpers. WaitForSeconds runs on
    /// scaled time, so any change to Time.timeScale shortens or lengthens these waits.
    /// </summary>
    public float enemy_appear_time;
    public float enemy_fixed_time;

    public float card_board_in_time;
    public float card_in_time;
    public float card_skill_in_time;
    public float waiting_for_label_time;
    public float card_skill_out_time;
    public float card_gather_time;
    public float card_board_out_time;

    public float waiting_for_player_card_in_time;
    public float player_card_space_time;

    public float waiting_for_enemy_card;
    public float enemy_card_space_time;

    public float waiting_for_start_anim;
    public float waiting_for_start_battle;

    public float waiting_for_player_attack_time;
    public float card_change_normal_card_time;
    public float card_change_light_card_time;
    public float waiting_for_player_attack_effect_time;
    public float waiting_for_player_avoid_time;
    public float waiting_for_enemy_avoid_time;
    public float waiting_for_damage_action;
    public float release_player_defense_card_time;
    public float waiting_for_rotation_time;

    public float player_card_rotation_space_time;
    public float enemy_card_rotation_space_time;

    public float waiting_for_enemy_attack_time;
    public float waiting_for_rotation_end_time;
    public float waiting_for_judge_time;

    public float destroy_raid_time;
    public float waiting_for_win_time;
    public float bg_change_time;

    public Color bg_win_color;
    public Color bg_itemget_color;
    public AnimationClip player_shake_anim;
    public AnimationClip player_avoid_anim;
    /// <summary>
    /// Idle loops for the enemy; _enemy_wait_anim_id must be a valid index into this array.
    /// </summary>
    public AnimationClip[] enemy_wait_anims;
    public AnimationClip enemy_shake_anim;
    public AnimationClip recovery_chara_anim;

    /// <summary>
    /// True when the player acts first in every turn. It decides the order in _battleTurn and which
    /// turn sets up the player's attack and defense cards.
    /// </summary>
    bool _is_player_fast = true;
    /// <summary>
    /// False only for QuestBoss, which skips the last attack phase and hides its gauge.
    /// </summary>
    bool _is_last_attack_active = true;

    /// <summary>
    /// Current last-attack gauge value. It starts at finisher_percentage and grows by add_percent
    /// values as turns play.
    /// </summary>
    float _last_attack_power;

    /// <summary>
    /// Cleared before the first-move reveal starts and set by that animation's finish callback;
    /// _playSelectFirst polls it.
    /// </summary>
    bool _first_sel_end = false;
    /// <summary>
    /// _is_la_sel is set when either answer is picked; _is_la_attack records a yes; _is_la_end is
    /// set when the finisher animation ends. _is_la_attack is also sent with the finish request, so
    /// it stays false when the phase is skipped.
    /// </summary>
    bool _is_la_sel;
    bool _is_la_attack;
    bool _is_la_end;

    /// <summary>
    /// Reset at the start of each attack-skill pass and set when any weapon skill label plays. A
    /// true value lets the turn skip its fixed tempo wait, because the skill display already took
    /// time.
    /// </summary>
    bool _is_skill_active = false;

    /// <summary>
    /// Raised when the finish request is sent and cleared only by the success handler, which
    /// releases the wait in _battleFinishConnect.
    /// </summary>
    bool _is_finish_connect = false;

    static DefaultCallback th;

    /// <summary>
    /// Both life checks treat zero or less as dead, so overkill damage that drives life negative
    /// also counts.
    /// </summary>
    bool _is_player_dead { get { return _parent.player_life_point <= 0; } }

    bool _is_raid_dead { get { return _parent.enemy_life_point <= 0; } }

    /// <summary>
    /// Either passive-skill array may be null, and callers test for it before playing skill
    /// effects.
    /// </summary>
    NwSDataLogSkill [] player_pre_skills { get { return _parent.script.preparation.user_job_skills; } }

    NwSDataLogSkill [] enemy_pre_skills { get { return _parent.script.preparation.other_job_skills; } }

    /// <summary>
    /// Null until the enemy texture load callback has run.
    /// </summary>
    public Texture2D enemy_texture {
        get {
            return _enemy_texture;
        }
    }

    #region 起動・初期化
    void Awake() {
        // Keeps the friend cut-in hidden until _prepareCutin turns it on.
        cutin_anim.gameObject.SetActive(false);
    }

    // Use this for initialization
    public IEnumerator Start () {
        // Waits one frame at a time until the global GameController reports it is ready.
        while(!GameController.is_ready) { yield return 0; }

        // When this scene was loaded by itself, a debug RaidManager is created and prepared, and
        // play() is handed to LoadEffectManager.release as its callback. Otherwise play() runs at
        // once.
        if(Application.loadedLevelName == gameObject.name) {
            _parent = Instantiate(debug_manager) as RaidManager;
            _parent.debugMode();

            while(!_parent.is_ready) { yield return 0; }

            LoadEffectManager.instance.release(play);
        }
        else {
            play();
        }
    }

    public void Update() {
        if(!_is_next_step) { return; }

        // Only the press of the first mouse button advances, and the flag is cleared first so one
        // tap cannot trigger _nextStep twice.
        if(Input.GetMouseButtonDown(0)) {
            _is_next_step = false;
            _nextStep();
        }
    }

    public void play() {
        GameObject obj = GameObject.Find("Raid");
        _parent = obj.GetComponent<RaidManager>();
        // Parents this manager under the RaidManager object, so the two are grouped in the
        // hierarchy.
        transform.parent = _parent.transform;

        _anim = AnimeManager.instance;

        if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
            _enemy_wait_anim_id = (int)(UnityEngine.Random.value * 4f);
        }
        _enemy_wait_anim_id = 3;

        // Both texture loads are asynchronous, so the sprites may get their images after play()
        // has already moved on to the start animation.
        _setUnitTexture();
        _setEnemyTexture();

        ui_manager.Init(_parent);

        // The player always starts at full life. A raid or quest enemy starts at its stored
        // life_point, which may be below its maximum, while a PvP opponent starts full.
        _parent.player_life_point = _parent.player.max_life_point;
        _parent.player_max_life_point = _parent.player.max_life_point;
        if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
            _parent.enemy_life_point = _parent.enemy.life_point;
            _parent.enemy_max_life_point = _parent.enemy.max_life_point;
        } else {
            _parent.enemy_life_point = _parent.other.max_life_point;
            _parent.enemy_max_life_point = _parent.other.max_life_point;
        }

        _is_player_fast = _parent.script.preparation.is_player_first;
        // QuestBoss battles have no last attack. Every other mode shows the gauge starting at the
        // player's finisher_percentage, for example 40 to 40 with no change.
        _is_last_attack_active = (NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.QuestBoss);

        last_atk_obj.gameObject.SetActive(false);
        if(NwEnemyConfig.battle_mode == NwEnemyConfig.BattleMode.QuestBoss) {
            last_atk_gauge.SetActive(false);
        } 
        else {
            _last_attack_power = _parent.player.last_attack.finisher_percentage;
            ui_manager.setLastAttackGauge(_last_attack_power, _last_attack_power);
        }

        // Hides the renderers of the start, win and lose animations until each is played.
        GlobalHelper.SetRendererRecursively(start_anim.gameObject, false);
        GlobalHelper.SetRendererRecursively(win_anim.gameObject, false);
        GlobalHelper.SetRendererRecursively(lose_anim.gameObject, false);

        touch_screen.SetActive(false);

        // Cards are built from the player's weapons against the enemy's weapons, or the PvP
        // opponent's.
        if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
            card_manager.init(_parent.player.weapons, _parent.enemy.weapons);
        } else {
            card_manager.init(_parent.player.weapons, _parent.other.weapons);
        }
        

        // Sets the background to white at once; the duration argument is zero.
        BackGroundManager.instance.changeColor(0.0f, Color.white);

        StartCoroutine(_startAnimation());
    }
    #endregion

    #region アニメーション
    IEnumerator _startAnimation() {
        // Both life gauges are reset at the start of the opening animation.
        ui_manager.setPlayerGauge(0, -1, 1.0f);
        ui_manager.setEnemyGauge(0, -1, 1.0f);


        yield return new WaitForSeconds(waiting_for_anim_time);

        // 敵
        enemy_sprite.renderer.material.SetColor("_Color", new Color(1, 1, 1, 0));
        SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_DEF_APPEAR);
        StartCoroutine(_anim.ChangeScale(enemy_sprite.transform, enemy_appear_time, Vector3.one * 2, Vector3.one));
        yield return StartCoroutine(_anim.ChangeColor(enemy_sprite, enemy_appear_time, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), true));
        // A second fade drives the material color to clear over enemy_fixed_time before the sprite
        // switches to normal_material with a white multiply color.
        yield return StartCoroutine(_anim.ChangeColor(enemy_sprite.renderer.material, enemy_fixed_time, new Color(1, 1, 1, 0), Color.clear, true));

        _setEnemyTexture(normal_material);
        enemy_sprite.SetMulColor(Color.white, true);

        StartCoroutine(playEnemyAnim());

        // When a friend joined, the card entry is delayed until the cut-in finishes through
        // cb_friendForceAttackFinished. Otherwise it starts right away.
        if(_parent.script.preparation.friend != null) {
            _prepareCutin();
        }
        else {
            StartCoroutine(_startCardInAnimation());
        }
    }

    void _prepareCutin() {
        cutin_anim.gameObject.SetActive(true);

        // Fills the label and damage number from the friend data before the avatar arrives. The
        // animation starts only inside the texture callback.
        cutin_text.Text = string.Format(TextManager.getText("raid_battle_cutin_label"), _parent.script.preparation.friend.nickname);
        cutin_damage.setNumber(_parent.script.preparation.friend.damage);

        AssetBundleManager.instance.loadTexture(AssetType.CHARA_AVATAR, _parent.script.preparation.friend.job_avatar_id, _parent.script.preparation.friend.image_version, gameObject,
            (tex) => {
                // Shows the band from cutin_under_height below the texture's middle up to its top
                // edge. With a height of 400 and an under-height of 50, the UV rect runs from
                // 0.375 with a height of 0.625, and the sprite is 250 times cutin_scale high.
                cutin_sprite.SetTexture(tex, tex.width * cutin_scale, (tex.height * 0.5f + cutin_under_height) * cutin_scale);
                cutin_sprite.SetUVs(new Rect(0, (tex.height * 0.5f - cutin_under_height) / tex.height, 1, (tex.height * 0.5f + cutin_under_height) / tex.height));

                cutin_anim.setCallback(cb_friendForceAttackFinished);
                cutin_anim.startAnimations();
            }
        );
    }

    void cb_friendForceAttackFinished() {
        // Passes the enemy's remaining life after the friend hit, floored at zero, to the gauge:
        // 1000 life and 1200 damage gives 0. Only the gauge is set here; enemy_life_point is left
        // unchanged.
        int damage = Mathf.Max(_parent.enemy_life_point - _parent.script.preparation.friend.damage, 0);
        ui_manager.setEnemyGauge(-1, damage);

        cutin_anim.gameObject.SetActive(false);
        StartCoroutine(_startCardInAnimation());
    }

    /// <summary>
    /// The full battle sequence. Card entry, both sides' passive skills, the card placement, the
    /// first-move reveal, the start animation, every logged turn, the optional last attack and
    /// finally the result. Each step is awaited before the next.
    /// </summary>
    IEnumerator _startCardInAnimation() {
        // カード登場演出
        yield return StartCoroutine(card_manager.firstMove(card_board_in_time, card_in_time));


        yield return new WaitForSeconds(waiting_for_label_time);


        // 自分のパッシブスキル (自分攻撃、敵防御モーション)
        if(player_pre_skills != null) {
            yield return StartCoroutine(_playerJobSkillEffect(player_pre_skills));
        }

        yield return StartCoroutine(card_manager.gather(card_board_out_time, card_gather_time));


        // カード配置
        SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_CARD_SET1);

        yield return new WaitForSeconds(waiting_for_player_card_in_time);

        yield return StartCoroutine(card_manager.playerCardInAnimation(player_card_space_time));

        yield return new WaitForSeconds(waiting_for_enemy_card);

        // 相手のパッシブスキル (相手攻撃、自分防御モーション)
        if(enemy_pre_skills != null) {
            yield return StartCoroutine(_enemyJobSkillEffect(enemy_pre_skills));
        }

        SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_CARD_SET3);

        yield return StartCoroutine(card_manager.enemyCardInAnimation(enemy_card_space_time));

        yield return new WaitForSeconds(waiting_for_start_anim);


        // 先手選択演出
        yield return StartCoroutine(_playSelectFirst());

        // 戦闘開始時演出
        yield return StartCoroutine(_playBattleStartAnimation());

        yield return new WaitForSeconds(waiting_for_start_battle);


        // チュートリアルメッセージ（【盾】について）
        yield return StartCoroutine(_tutorialMessage(12));

        // 戦闘ターン
        yield return StartCoroutine(_startBattleTurns());

        // Returns to normal speed and hides skip before the last attack and the result, in case no
        // turn stopped it earlier.
        _stopSkip();

        // ラストアタックフェイズ
        if(_is_last_attack_active) {
            yield return StartCoroutine(_lastAttackPhase());
        }

        // 戦闘終了、カード爆発
        yield return new WaitForSeconds(waiting_for_judge_time);
        // Not awaited; this coroutine ends here and the result sequence runs by itself.
        StartCoroutine(_battlResultAnimation());

    }

    IEnumerator _playSelectFirst() {
        _first_sel_end = false;
        // A fresh reveal is created each time. The name, texture and animation come from whichever
        // side acts first, and a raid enemy uses the overload without an animation.
        first_sel_obj = Instantiate(first_sel_anim) as FirstSelectAnimManager;

        if(_is_player_fast) {
            first_sel_obj.animStart(_parent.player.nickname, _player_texture, _parent.player.animation, delegate () { _first_sel_end = true; });
        }
        else {
            if(NwEnemyConfig.battle_mode == NwEnemyConfig.BattleMode.PVP) {
                first_sel_obj.animStart(_parent.other.nickname, _enemy_texture, _parent.other.animation, delegate () { _first_sel_end = true; });
            }
            else {
                first_sel_obj.animStart(_parent.enemy.name, _enemy_texture, delegate () { _first_sel_end = true; });
            }
        }

        // Polls once per frame until the reveal's completion delegate sets the flag.
        while(!_first_sel_end) { yield return 0; }
    }

    IEnumerator _playBattleStartAnimation() {
        GlobalHelper.SetRendererRecursively(start_anim.gameObject, true);
        start_anim.Play();
        // The reveal is torn down as the start animation begins. start_anim's object is destroyed
        // when the animation ends, so this can run only once per scene.
        first_sel_obj.animDestroy();

        // アニメ終了まで待機
        while(start_anim.isPlaying) { yield return 0; }

        Destroy(start_anim.gameObject);
    }

    IEnumerator _startBattleTurns() {
        // One _battleTurn per script log. Only the last log passes true as isEndFlag, which skips
        // the card rotation after it.
        for(int i = 0; i < _parent.script.logs.Length; ++i) {
            yield return StartCoroutine(_battleTurn(_parent.script.logs[i], i >= _parent.script.logs.Length - 1));
            // Tutorial ids 17, 15 and 14 are checked after every turn; each returns at once unless
            // TutorialManager shows a message.
            yield return StartCoroutine(_tutorialMessage(17));
            yield return StartCoroutine(_tutorialMessage(15));
            yield return StartCoroutine(_tutorialMessage(14));
        }
    }

    IEnumerator _battleTurn(NwSDataRaidScriptLog log, bool isEndFlag) {
        ui_manager.setTurn(log.turn);
        card_manager.setTurnData(log);

        // The first attacker goes, and if that attack kills the other side the turn stops there.
        // The second attack, the end-of-turn effects and the rotation are then all skipped.
        if(_is_player_fast) {
            yield return StartCoroutine(_playerTurnAnim(log, false));
            if(_is_raid_dead) { yield break; }
            yield return new WaitForSeconds(waiting_for_enemy_attack_time);
            yield return StartCoroutine(_enemyTurnAnim(log, isEndFlag));

        }
        else {
            yield return StartCoroutine(_enemyTurnAnim(log, false));
            if(_is_player_dead) { yield break; }
            yield return new WaitForSeconds(waiting_for_enemy_attack_time);
            yield return StartCoroutine(_playerTurnAnim(log, isEndFlag));
        }

        // 守り殺し(ポイズン効果による死亡)は考慮しない
        if(!_is_player_dead && !_is_raid_dead) {
            // ターン終了時の効果
            yield return StartCoroutine(_turnEndEffects(log));
        }

        if(isEndFlag) { yield break; }
        yield return new WaitForSeconds(waiting_for_rotation_time);

        // The enemy rotation is started but not awaited, so it runs at the same time as the
        // awaited player rotation.
        StartCoroutine(card_manager.enemyRotation(enemy_card_rotation_space_time));
        yield return StartCoroutine(card_manager.playerRotation(player_card_rotation_space_time));
        yield return new WaitForSeconds(waiting_for_rotation_end_time);
    }

    IEnumerator _playerTurnAnim(NwSDataRaidScriptLog log, bool isEndFlag) {
        // Player half of a turn. Cards are set, skills shown, a stun handled, the defense cards
        // readied, the attack played as a hit, an avoid or a miss, the gauge raised and the
        // enemy's defense card released.
        yield return StartCoroutine(ui_manager.playTurnAnim(true));

        // 最終行動なら切断できないよう処理
        if(isEndFlag || _parent.enemy_life_point <= log.user.damage) {
            _stopSkip();
        }

        if(log.user != null) {
            // When the enemy goes first, the player's attack cards were already set in
            // _enemyTurnAnim.
            if(_is_player_fast) {
                yield return StartCoroutine(card_manager.playerAttackSet(card_change_normal_card_time));
            }

            // スタン演出
            if(!log.user.stun_flg) {
                yield return StartCoroutine(_playerAttackSkillEffect(log));
                // A shown skill replaces the fixed tempo wait.
                if(!_is_skill_active) {
                    yield return new WaitForSeconds(waiting_for_player_attack_time);                    // カード回転、攻撃開始タイミング待ち(テンポ調整)ここまでカード全回転
                }
            }
            else {
                // A stunned player shows the stun effect and releases the attack card instead of
                // attacking.
                yield return StartCoroutine(ui_manager.playStunEffect(true));
                yield return StartCoroutine(card_manager.releasePlayerAttackCard(card_change_light_card_time));
            }

            // 後手の盾演出（マイナス地点まで移動→オレンジ化）
            if(_is_player_fast && card_manager.is_exist_player_defense_card) {
                card_manager.playerDefenseReady(card_change_light_card_time);
            }

            // 敵の防御カード演出
            if(card_manager.is_exist_enemy_defense_card) {
                card_manager.enemyDefenseReady();
            }

            // 攻撃演出
            // ダメージも内部で表示
            if(!log.user.stun_flg && card_manager.is_exist_player_attack_card) {
                StartCoroutine(card_manager.playerAttack(card_change_light_card_time));
                if(_isAttackSuccess(log.user)) {
                    yield return new WaitForSeconds(waiting_for_player_attack_effect_time);

                    ui_manager.playElementEffect(log.user, true);
                    board_anim.Play("BattleFlashWhite");


                    if(card_manager.is_exist_enemy_defense_card) {
                        card_manager.enemyDefenseAnim();
                    }
                    // The damage number, the bad-status effect and the slow motion run alongside;
                    // only _playerDamageEffect is awaited.
                    StartCoroutine(ui_manager.playerDamageNumber(log.user));          // ダメージ演出はSEも含めて見終わってから次のフェイズに行く
                    // Slow motion starts on the final logged action or when enemy life is already
                    // zero or below.
                    if(isEndFlag || _parent.enemy_life_point <= 0) {
                        StartCoroutine(_slowmotion(destroy_time_scale_rate));
                    }

                    StartCoroutine(ui_manager.playBadStatusEffect(log.user, log.enemy, true));

                    yield return StartCoroutine(_playerDamageEffect(log.user));
                }
                // 回避演出
                else if(_isAvoidSuccess(log.user)) {
                    yield return new WaitForSeconds(waiting_for_enemy_avoid_time);
                    // The enemy's avoid motion plays and then returns to its idle loop.
                    StartCoroutine(playEnemyAnim(player_avoid_anim));
                    SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_SWAY);

                }
                // ミス演出
                else {
                    yield return new WaitForSeconds(card_change_light_card_time);
                }
            }
        }

        // ゲージ増加
        if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.QuestBoss) {
            // During the player's turn only entries in the ATTACK area add to the gauge.
            _updateLastAttackGauge(log.user, NwWeaponConfig.WeaponEquipmentArea.ATTACK);
        }

        if(card_manager.is_exist_enemy_defense_card) {
            // The enemy defense card is released whatever the outcome, once the attack has been
            // shown.
            card_manager.releaseEnemyDefenseCard(card_change_light_card_time);
        }
    }


    /// <summary>
    /// Enemy half of a turn. It mirrors _playerTurnAnim; when the enemy moves first, it also sets
    /// up the player's attack and defense cards for the later player turn.
    /// </summary>
    IEnumerator _enemyTurnAnim(NwSDataRaidScriptLog log, bool isEndFlag) {
        yield return StartCoroutine(ui_manager.playTurnAnim(false));

        // Stops skip when this is the final action or the enemy's damage is at least the player's
        // remaining life.
        if(isEndFlag || _parent.player_life_point <= log.enemy.damage) {
            _stopSkip();
        }

        // 敵先手なら「自分の」攻撃をセット
        if(!_is_player_fast) {
            yield return StartCoroutine(card_manager.playerAttackSet(card_change_normal_card_time));
            yield return new WaitForSeconds(waiting_for_player_attack_time);                    // カード回転、攻撃開始タイミング待ち(テンポ調整)ここまでカード全回転

            // 自分の防御カード・攻撃カードを準備状態に変更
            if(card_manager.is_exist_player_defense_card) {
                card_manager.playerDefenseReady(card_change_light_card_time);
            }

            if(card_manager.is_exist_player_attack_card) {
                card_manager.playerAttackReady(card_change_light_card_time);
            }
        }

        // スタン
        if(!log.enemy.stun_flg) {
            yield return StartCoroutine(_enemyAttackSkillEffect(log));
            if(!_is_skill_active) {
                yield return new WaitForSeconds(waiting_for_player_attack_time);                    // カード回転、攻撃開始タイミング待ち(テンポ調整)ここまでカード全回転
            }

            // Not awaited; the enemy attack card plays while the shield and damage steps below
            // continue.
            StartCoroutine(card_manager.enemyAttack());
        }
        // スタン演出
        else {
            yield return StartCoroutine(ui_manager.playStunEffect(false));
            yield return StartCoroutine(card_manager.releaseEnemyAttackCard(card_change_light_card_time));

        }
   
        // 盾演出
        if(card_manager.is_exist_player_defense_card) {
            card_manager.playerDefenseMove();
        }

        // ダメージ
        if(!log.enemy.stun_flg) {
            if(_isAttackSuccess(log.enemy)) {
                yield return new WaitForSeconds(waiting_for_damage_action);

                // With no player defense card the hit shows as a red flash. With one it shows as a
                // white counter flash with the shield animation.
                if(!card_manager.is_exist_player_defense_card) {
                    board_anim.Play("BattleFlashRed");
                    SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_DEF_ATTACK);
                }
                // カウンター演出
                else {
                    board_anim.Play("BattleFlashWhite");
                    SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_DEF_COUNTER);
                    if(card_manager.is_exist_player_defense_card) {
                        card_manager.playerDefenseAnim();
                    }
                }

                // The player's shake is started without waiting, and the turn waits only for the
                // damage number.
                playPlayerAnim(player_shake_anim);
                ui_manager.playElementEffect(log.enemy, false);
                StartCoroutine(ui_manager.playBadStatusEffect(log.enemy, log.user, false));
                yield return StartCoroutine(ui_manager.enemyDamageNumber(log.enemy));
            }
            // 回避
            else if(_isAvoidSuccess(log.enemy)) {
                yield return new WaitForSeconds(waiting_for_player_avoid_time);
                playPlayerAnim(player_avoid_anim);
                SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_SWAY);


            }
            // ミス
            else {
                yield return new WaitForSeconds(card_change_light_card_time);
            }

        }

        // ゲージ増加
        if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.QuestBoss) {
            // During the enemy's turn, the player's own DEFENCE-area entries raise the gauge,
            // since the argument is log.user.
            _updateLastAttackGauge(log.user, NwWeaponConfig.WeaponEquipmentArea.DEFENCE);
        }

        if(card_manager.is_exist_player_defense_card) {
            // The player's defense card is released at the end of every enemy turn in which it
            // exists.
            card_manager.releasePlayerDefenseCard(release_player_defense_card_time);
        }
    }

    /// <summary>
    /// Runs only when both sides are alive after all turns and the player's last_attack allows a
    /// finisher.
    /// </summary>
    IEnumerator _lastAttackPhase() {
        // ラストアタック演出
        if(!_is_player_dead && !_is_raid_dead && _parent.player.last_attack.use_finisher_flag) {
            yield return new WaitForSeconds(waiting_for_judge_time);

            _is_la_sel = false;
            _is_la_end = false;

            // The window's callbacks set _is_la_sel, so the loop below waits for a yes or a no.
            _showLastAttackWindow();

            // チュートリアルメッセージ（ラストアタック演出開始、ラストアタックで効果）
            yield return StartCoroutine(_tutorialMessage(51));

            while(!_is_la_sel) { yield return 0; }

            if(_is_la_attack) {
                _playLastAttackAnim();
                // A yes replaces the battle status with the finisher's status before the finish
                // request is sent.
                _parent.status = _parent.player.last_attack.usedFinisherStatus.status;

                while(!_is_la_end) { yield return 0; }
            }
        }
    }

    IEnumerator _battlResultAnimation() {
        // Win plays the defeat fade, waits for it plus waiting_for_win_time, then the win jingle
        // and effects, and finally arms the tap. A loss plays the lose effect, which arms the tap
        // itself through setHelpMessage.
        if(_parent.status == NwEnemyConfig.BattleResult.Win) {
            _destroyRaidEffect();

            yield return new WaitForSeconds(destroy_raid_time + waiting_for_win_time);
            SoundManager.instance.playJingle(SoundManager.SeType.BossBattleWin);
            yield return StartCoroutine(_winEffect());


            // 次へボタン有効
            NwEnemyConfig.is_quest_boss = false;
            _is_next_step = true;

        }
        else {
            SoundManager.instance.playJingle(SoundManager.SeType.BossBattleLose);
            yield return StartCoroutine(_loseEffect());
        }
    }    

    #endregion

    #region アニメーションサブ
    void _showLastAttackWindow() {
        // Both answers mark the choice as made and hide the window; only the yes answer sets
        // _is_la_attack.
        last_atk_obj.gameObject.SetActive(true);
        last_atk_obj.setCallback(
            delegate () {
                // はい
                _is_la_sel = true;
                _is_la_attack = true;
                last_atk_obj.gameObject.SetActive(false);
            },
            delegate () {
                //いいえ
                _is_la_sel = true;
                _is_la_attack = false;
                last_atk_obj.gameObject.SetActive(false);
            }
        );
    }

    void _playLastAttackAnim() {
        LastAttackAnimManager obj = Instantiate(last_atk_anim) as LastAttackAnimManager;
        NwSDataAnimation anim = _parent.player.animation;

        // The flash callback plays the white flash, the enemy shake and the hit sound at the
        // moment the finisher lands.
        obj.setFlash(delegate () {
            board_anim.Play("BattleFlashWhite");
            StartCoroutine(playEnemyAnim(enemy_shake_anim));
            SoundManager.instance.playSe(SoundManager.SeType.COMP_ART_DMG);
        });

        // When the finisher ends, the enemy gauge drops to its life minus finisher_damage, floored
        // at zero. The last-attack gauge drains to zero over 0.3 seconds, the animation object is
        // destroyed and _is_la_end releases _lastAttackPhase.
        obj.animStart(_parent.player.job_avatar_id, _parent.player.job_avatar_image_version, anim, _parent.player.last_attack.finisher_damage, delegate () {
            int dmg = Mathf.Max(_parent.enemy_life_point - _parent.player.last_attack.finisher_damage, 0);
            ui_manager.setEnemyGauge(-1, dmg);
            ui_manager.setLastAttackGauge(_last_attack_power, 0, 0.3f);

            obj.lastAttackAnimDestoroy();

            _is_la_end = true;

        });
    }

    bool _isAttackSuccess(NwSDataRaidScriptLogContent content) {
        // Checks the first slot, then the second. An attack card whose kind is anything but MISS
        // counts as a hit, so a first-slot MISS with a second-slot hit still returns true.
        if(card_manager.isAttackCard(content.first) && content.first.kind != NwWeaponConfig.DamageKind.MISS) {
            return true;
        }
        else if(card_manager.isAttackCard(content.second) && content.second.kind != NwWeaponConfig.DamageKind.MISS) {
            return true;
        }

        return false;
    }

    bool _isAvoidSuccess(NwSDataRaidScriptLogContent content) {
        // Returns true when an attack-card slot is MISS. Callers test _isAttackSuccess first, so
        // this decides only when no attack card hit.
        if(card_manager.isAttackCard(content.first) && content.first.kind == NwWeaponConfig.DamageKind.MISS) {
            return true;
        }
        else if(card_manager.isAttackCard(content.second) && content.second.kind == NwWeaponConfig.DamageKind.MISS) {
            return true;
        }

        return false;
    }
    #endregion

    #region スキル演出
    IEnumerator _playerJobSkillEffect(NwSDataLogSkill[] skills) {
        // Each passive skill moves its weapons' cards forward, plays the skill label, then moves
        // them back, one skill at a time.
        foreach(var skill in skills) {
            yield return StartCoroutine(card_manager.moveFront(skill.weapons, card_skill_in_time));
            yield return StartCoroutine(ui_manager.skillEffect(skill, true, true, true));
            yield return StartCoroutine(card_manager.moveBack(skill.weapons, card_skill_out_time));
        }

        yield return StartCoroutine(_tutorialMessage(11));
    }

    IEnumerator _enemyJobSkillEffect(NwSDataLogSkill[] skills) {
        foreach(var skill in skills) {
            // The enemy's passive skills show only labels, with no card movement.
            yield return StartCoroutine(ui_manager.skillEffect(skill, false, false, true));
        }

        // 相手のスキル演出が終了した時点でチュートリアルメッセージ表示
        yield return StartCoroutine(_tutorialMessage(11));
    }

    IEnumerator _playerAttackSkillEffect(NwSDataRaidScriptLog log) {
        // Both attack-skill coroutines clear _is_skill_active first, so the flag reflects only
        // this turn's attack and defense skill labels.
        _is_skill_active = false;

        yield return StartCoroutine(_attackWeaponSkillEffect(log.user, true));
        yield return StartCoroutine(_defenseWeaponSkillEffect(log.enemy, false));
    }

    IEnumerator _enemyAttackSkillEffect(NwSDataRaidScriptLog log) {
        _is_skill_active = false;

        yield return StartCoroutine(_attackWeaponSkillEffect(log.enemy, false));
        yield return StartCoroutine(_defenseWeaponSkillEffect(log.user, true));
    }    

    IEnumerator _turnEndEffects(NwSDataRaidScriptLog log) {
        // Poison is resolved first; recovery and defense removal follow only if neither side died
        // from it.
        yield return StartCoroutine(_turnEndPoisonEffect(log));

        // ポイズン効果で死亡していなければ続行
        if(!_is_player_dead && !_is_raid_dead) {
            yield return StartCoroutine(_turnEndAutoRecoveryEffect(log));

            yield return StartCoroutine(_turnEndAutoRemoveDefEffect(log));
        }
    }

    IEnumerator _turnEndPoisonEffect(NwSDataRaidScriptLog log) {
        // 死亡時の処理
        if(_parent.player_life_point <= log.user.poison_damage) {
            _stopSkip();
        }

        yield return StartCoroutine(ui_manager.poisonDamageEffect(log.user, true, null));

        // 自分が死亡したときは敵のポイズン演出を行わない
        if(_is_player_dead) { yield break; }

        // 死亡時の処理
        if(_parent.enemy_life_point <= log.enemy.poison_damage) {
            _stopSkip();
        }

        yield return StartCoroutine(ui_manager.poisonDamageEffect(log.enemy, false, null));
    }

    IEnumerator _turnEndAutoRecoveryEffect(NwSDataRaidScriptLog log) {
        yield return StartCoroutine(ui_manager.autoRecoveryEffect(log.user, true));
        yield return StartCoroutine(ui_manager.autoRecoveryEffect(log.enemy, false));
    }

    IEnumerator _turnEndAutoRemoveDefEffect(NwSDataRaidScriptLog log) {
        yield return StartCoroutine(ui_manager.autoRemoveDefEffect(log.user, true));
        yield return StartCoroutine(ui_manager.autoRemoveDefEffect(log.enemy, false));
    }

    /// <summary>
    /// Returns at once for null data. A skill in the first slot plays with the rotating label and
    /// the tutorial ids 16 and 13; a skill in the second slot then plays without rotation.
    /// </summary>
    IEnumerator _attackWeaponSkillEffect(NwSDataRaidScriptLogContent data, bool isPlayerAttack) {

        // 2本の魔剣が両方発動する場合には、回転動作のあるスキル名表記を先に再生して、
        // 終了後に回転動作のないスキル名表記を1つずつ処理する

        if(data == null) { yield break; }

        // 回転動作あり
        if(card_manager.isAttackCard(data.first) && data.first.skill != null) {
            yield return StartCoroutine(ui_manager.skillEffect(data.first.skill, false, isPlayerAttack, true));

            // チュートリアルメッセージ（魔剣スキルの効果が発動）
            yield return StartCoroutine(_tutorialMessage(16));

            yield return StartCoroutine(_tutorialMessage(13));

            _is_skill_active = true;
        }

        // 回転動作なし
        if(card_manager.isAttackCard(data.second) && data.second.skill != null) {
            yield return StartCoroutine(ui_manager.skillEffect(data.second.skill, false, isPlayerAttack, false));
            _is_skill_active = true;
        }
    }

    /// <summary>
    /// Like the attack version, but it checks for defense cards. It takes the defender's log and
    /// whose side the label belongs to.
    /// </summary>
    IEnumerator _defenseWeaponSkillEffect(NwSDataRaidScriptLogContent data, bool isPlayerAttack) {
        // 攻撃スキルと同様に、回転動作ありのスキル発動を先に、なしをあとで処理

        if(data == null) { yield break; }

        // 回転動作あり
        if(card_manager.isDefenseCard(data.first) && data.first.skill != null) {
            yield return StartCoroutine(ui_manager.skillEffect(data.first.skill, false, isPlayerAttack, true));
            _is_skill_active = true;
        }

        // 回転動作なし
        if(card_manager.isDefenseCard(data.second) && data.second.skill != null) {
            yield return StartCoroutine(ui_manager.skillEffect(data.second.skill, false, isPlayerAttack, false));
            _is_skill_active = true;
        }
    }

    // ダメージらへん
    IEnumerator _playerDamageEffect(NwSDataRaidScriptLogContent userLog) {
        // 魔剣攻撃(貫通魔剣ダメージ)の場合は異なるSEを使用する
        if((card_manager.isAttackCard(userLog.first) && userLog.first.kind == NwWeaponConfig.DamageKind.Dura)
            ||
            (card_manager.isAttackCard(userLog.second) && userLog.second.kind == NwWeaponConfig.DamageKind.Dura)) {
            SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_ATTACK2);
        } else {
            SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_DEF_COUNTER);
        }

        ParticleEmitter [] createdEffect;
        float effectTime = 0;

        createdEffect = effect_manager.getDamageParticle(userLog);
        // Every particle is parented to the damage anchor at its origin. The wait is the longest
        // maxEnergy among them: with 0.8 and 1.5 it waits 1.5 seconds, and with no particles it
        // waits 0.
        for(int i = 0; i < createdEffect.Length; ++i) {
            createdEffect[i].transform.parent = damage_effect_target.transform;
            createdEffect[i].transform.localPosition = Vector3.zero;
            if(effectTime < createdEffect[i].maxEnergy) {
                effectTime = createdEffect[i].maxEnergy;
            }
        }

        // The enemy shake runs alongside the particle wait and returns to idle when done.
        StartCoroutine(playEnemyAnim(enemy_shake_anim));

        yield return new WaitForSeconds(effectTime);
    }

    #endregion

    #region キャラアニメーション
    public void playPlayerAnim(AnimationClip clip) {
        // Adds the clip to the sprite's Animation the first time it is used, then plays it.
        // Nothing waits for it, and the player returns to no idle clip.
        if(player_sprite.animation.GetClip(clip.name) == null) {
            player_sprite.animation.AddClip(clip, clip.name);
        }

        player_sprite.animation.clip = clip;
        player_sprite.animation.Play();
    }

    public IEnumerator playEnemyAnim(AnimationClip clip = null) {
        // With a clip, it registers the clip if needed, plays it and polls until it stops. Either
        // way it then loops the selected idle clip; with no clip it just restarts idle.
        if(clip != null) {
            // アニメーションを追加
            if(enemy_sprite.animation.GetClip(clip.name) == null) {
                enemy_sprite.animation.AddClip(clip, clip.name);
            }

            // アニメーション再生
            enemy_sprite.animation.clip = clip;
            enemy_sprite.animation.Play();
            // アニメーション終了を待機
            while(enemy_sprite.animation.isPlaying) { yield return 0; }
            enemy_sprite.animation.Stop();
        }

        // 待機モーションに戻す
        enemy_sprite.animation.clip = enemy_wait_anims[_enemy_wait_anim_id];
        enemy_sprite.animation.Play();
    }
    #endregion

    #region 勝敗演出
    private void _setUnitTexture() {
        AssetBundleManager.instance.loadTexture(AssetType.CHARA_AVATAR, _parent.player.job_avatar_id, _parent.player.job_avatar_image_version, gameObject,
            (tex) => {
                // Offsets the avatar so its animation center sits at avatar_center_pos. For a 200
                // by 300 texture with center 80, 120 the offset is (20, -30, 0) times
                // avatar_scale.
                avatar_trans.localPosition = avatar_center_pos + new Vector3((tex.width * 0.5f) - _parent.player.animation.center_x, _parent.player.animation.center_y - (tex.height * 0.5f), 0) * avatar_scale;
                player_sprite.SetTexture(tex, tex.width * avatar_scale, tex.height * avatar_scale);
                player_sprite.renderer.enabled = true;
                _player_texture = tex;
            }
        );
    }

    private void _setEnemyTexture(Material material = null) {
        // A given material is applied to the shared material before the texture is set.
        if(material != null) {
            enemy_sprite.renderer.sharedMaterial = material;
        }

        if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
            // Raid and quest enemies reuse the cached boss texture or load the RAID_BOSS asset;
            // the size arguments are passed as zero.
            if(_enemy_texture != null) {
                enemy_sprite.SetTexture(_enemy_texture, 0, 0);
            }
            else {
                AssetBundleManager.instance.loadTexture(AssetType.RAID_BOSS, _parent.enemy.raid_enemy_id, _parent.enemy.image_version, gameObject,
                    (tex) => {
                        _enemy_texture = tex;
                        enemy_sprite.SetTexture(tex, 0, 0);
                    }
                );
            }
        } else {
            if(_enemy_texture != null) {
                // A PvP opponent is shifted so its animation center lines up with pvp_enemy_pos.
                // The y difference is negated, so a 200 by 300 texture with center 80, 120 moves
                // by (20, 30, 0) times pvp_enemy_scale_rate.
                Vector2 centor_diff = new Vector2((_enemy_texture.width * 0.5f) - _parent.other.animation.center_x,
                                                  (_enemy_texture.height * 0.5f) - _parent.other.animation.center_y);
                enemy_transform.localPosition = pvp_enemy_pos + new Vector3(centor_diff.x, -centor_diff.y, 0) * pvp_enemy_scale_rate;
                enemy_sprite.SetTexture(_enemy_texture, _enemy_texture.width * pvp_enemy_scale_rate, _enemy_texture.height * pvp_enemy_scale_rate);
            }
            else {
                // Loads the opponent's avatar on first use and caches it in _enemy_texture.
                AssetBundleManager.instance.loadTexture(AssetType.CHARA_AVATAR, _parent.other.job_avatar_id, _parent.other.job_avatar_image_version, gameObject,
                    (tex) => {
                        Vector2 centor_diff = new Vector2((tex.width * 0.5f) - _parent.other.animation.center_x,
                                                          (tex.height * 0.5f) - _parent.other.animation.center_y);
                        enemy_transform.localPosition = pvp_enemy_pos + new Vector3(centor_diff.x, -centor_diff.y, 0) * pvp_enemy_scale_rate;
                        enemy_sprite.SetTexture(tex, tex.width * pvp_enemy_scale_rate, tex.height * pvp_enemy_scale_rate);
                        _enemy_texture = tex;
                    }
                );
            }
        }
    }

    IEnumerator _slowmotion(float rate) {
        // After wait_for_slow, time speeds up step by step. With a rate of 0.25, the scale goes
        // 0.25, 0.5 and 0.75, then 1. Because WaitForSeconds uses scaled time, each step of
        // slow_time times the scale lasts about slow_time in real seconds.
        yield return new WaitForSeconds(wait_for_slow);
        float timeRate = rate;
        while(timeRate < 1) {

            Time.timeScale = timeRate;
            yield return new WaitForSeconds(slow_time * timeRate);
            timeRate += rate;
        }
        // Restores normal speed when the steps reach 1 or more.
        Time.timeScale = 1;
    }

    protected void _startSkip() {
        Time.timeScale = skip_time_scale_rate;
    }

    protected void _stopSkip() {
        // Hides the skip button and returns to normal speed before the decisive moments.
        skip_button.setActive(false);
        Time.timeScale = 1;
    }

    // 撃破演出
    void _destroyRaidEffect() {
        // Removes the cards over destroy_raid_time, which matches the enemy fade below.
        card_manager.deleteRaidCards(destroy_raid_time);

        // 素材（元画像を使う）
        _setEnemyTexture(mask_material);
        SoundManager.instance.playSe(SoundManager.SeType.RAID_BTL_DIE);
        // The texture is set again at the sprite's current size after the material swap, then the
        // fade runs without being awaited.
        enemy_sprite.SetTexture(_enemy_texture, enemy_sprite.width, enemy_sprite.height);
        StartCoroutine(_anim.FadeOut(enemy_sprite, destroy_raid_time, default(Color)));
    }

    IEnumerator _winEffect() {
        if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
            // 背景色変更
            if(_parent.enemy.kind != NwEnemyConfig.EnemyType.Monument) {
                BackGroundManager.instance.changeColor(bg_change_time, bg_win_color);
            }
        }

        for(int i=0; i<win_effects.Length; ++i) {
            // Each win effect prefab is instantiated at the origin under win_effect_target.
            Transform effect = Instantiate(win_effects[i]) as Transform;
            effect.parent = win_effect_target.transform;

            effect.localPosition = Vector3.zero;
        }

        GlobalHelper.SetRendererRecursively(win_anim.gameObject, true);
        win_anim.Play("BattleWinAnim");

        // The finish request runs while the win animation is already playing; the touch screen
        // appears only after both finish and tutorial 31 is checked.
        yield return StartCoroutine(_battleFinishConnect());

        while(win_anim.isPlaying) {
            yield return 0;
        }
        // チュートリアルメッセージ（勝利画面UI解説）
        yield return StartCoroutine(_tutorialMessage(31));

        touch_screen.SetActive(true);
    }

    IEnumerator _loseEffect() {
        GlobalHelper.SetRendererRecursively(lose_anim.gameObject, true);
        lose_anim.Play();

        // The finish request is sent during the lose animation and awaited before the animation
        // end is polled.
        yield return StartCoroutine(_battleFinishConnect());

        while(lose_anim.isPlaying) {
            yield return 0;
        }

        // During the QUEST_BOSS_1 tutorial, a loss shows message 18, and the tutorial scene for
        // DECK starts when it closes.
        if(TutorialManager.curTutorialType == TutorialType.QUEST_BOSS_1) {
            // チュートリアルだったら強制でクエストScene
            TutorialManager.instance.checkMsg(18, 0f,
                delegate () {
                    TutorialManager.instance.StartScene(TutorialType.DECK);
                }
            );
        }
        else {
            touch_screen.SetActive(true);
            setHelpMessage();
        }
    }

    void setHelpMessage()
    {
        // For quest bosses with advice text, a help window shows it and arms the tap when closed.
        // With no advice, or outside quest boss, the tap is armed at once. Every path clears
        // is_quest_boss.
        if (NwEnemyConfig.is_quest_boss)
        {
            var dat = NetworkManager.instance.getNwQuestBossAction().getData();
            string str = dat.enemy.advice;
            if (string.IsNullOrEmpty(str))
            {
                _is_next_step = true;
                NwEnemyConfig.is_quest_boss = false;
                return;
            }

            string[] tmp = new string[1] { str };
            GameObject msg_obj = Instantiate(help_message) as GameObject;
            HelpMessage h_mes = msg_obj.GetComponent<HelpMessage>();
            h_mes.open(tmp, 0f, delegate ()
            {
                _is_next_step = true;
                NwEnemyConfig.is_quest_boss = false;
            });
        }
        else {
            _is_next_step = true;
            NwEnemyConfig.is_quest_boss = false;
        }
    }
    #endregion

    #region 通信関係
    IEnumerator _battleFinishConnect() {
        // Sends the mode's finish command with the battle id and whether the last attack was used,
        // then polls until the success handler clears the flag. The result data is read in
        // _updateBattleFinish.
        _is_finish_connect = true;

        switch(NwEnemyConfig.battle_mode) {
            case NwEnemyConfig.BattleMode.PVP:
                //pvp_battl_logs_resultにBattleResultが戻り値で返ってくる
                NwPvPFinish pvp_cmd = NetworkManager.instance.getNwPvPFinish();
                pvp_cmd.setCallBack(
                    delegate () { _updateBattleFinish(); },
                    delegate (NetworkManager.NetworkError error) { _battleFinishFailed(error); }
                );

                pvp_cmd.setHideIndicator();
                pvp_cmd.execCmd(_parent.other.id, _parent.battle_id, _is_la_attack, NwEnemyConfig.from_status);
                break;

            case NwEnemyConfig.BattleMode.Raid:
                NwRaidFinish raid_cmd = NetworkManager.instance.getNwRaidFinish();
                raid_cmd.setCallBack(
                    delegate () { _updateBattleFinish(); },
                    delegate (NetworkManager.NetworkError error) { _battleFinishFailed(error); }
                );

                raid_cmd.setHideIndicator();
                raid_cmd.execCmd(_parent.enemy.id, _parent.battle_id, _is_la_attack);
                break;

            case NwEnemyConfig.BattleMode.QuestBoss:
                NwQuestBossFinish quest_cmd = NetworkManager.instance.getNwQuestBossFinish();
                quest_cmd.setCallBack(
                    delegate () { _updateBattleFinish(); },
                    delegate (NetworkManager.NetworkError error) { _battleFinishFailed(error); }
                );

                quest_cmd.setHideIndicator();
                quest_cmd.execCmd(_parent.enemy.quest_id, _parent.battle_id, _is_la_attack);
                break;
        }

        // With a mode outside the three cases no command is sent, so the flag is not cleared here.
        while(_is_finish_connect) {
            yield return 0;
        }
    }

    void _battleFinishFailed(NetworkManager.NetworkError error) {
        // An INCONSISTENT error shows a one-button popup whose callback reconnects to the mode's
        // top scene. Any other error starts a new _battleFinishConnect, which resends the request
        // while the first waiter keeps polling the same flag.
        if(error == NetworkManager.NetworkError.INCONSISTENT) {
            PopUpWindowManager.Instance.setCallback(delegate () {
                switch(NwEnemyConfig.battle_mode) {
                    case NwEnemyConfig.BattleMode.PVP:
                        SceneManager.instance.startTopConnect("PvPTop", true);
                        break;
                    case NwEnemyConfig.BattleMode.Raid:
                        SceneManager.instance.startTopConnect("RaidTop", true);
                        break;
                    case NwEnemyConfig.BattleMode.QuestBoss:
                        SceneManager.instance.startTopConnect("AreaMap", true);
                        break;
                }
            }
            );
            PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_battle_finish_failed"));
        }
        else {
            StartCoroutine(_battleFinishConnect());
        }
    }

    void _updateBattleFinish() {
        switch(NwEnemyConfig.battle_mode) {
            case NwEnemyConfig.BattleMode.PVP:
                // Status and events come from the server response, replacing the status played
                // back locally. Raid and quest boss also rebuild the player data through
                // userDataConv.
                _parent.status = NetworkManager.instance.getNwPvPFinish().getData().status;
                _parent.events = NetworkManager.instance.getNwPvPFinish().getData().events;
                break;
            case NwEnemyConfig.BattleMode.Raid:
                NwRaidFinish raid_obj = NetworkManager.instance.getNwRaidFinish();

                _parent.status = raid_obj.getData().status;
                _parent.events = raid_obj.getData().events;

                _parent.player = raid_obj.userDataConv(_parent.player);
                break;
            case NwEnemyConfig.BattleMode.QuestBoss:
                NwQuestBossFinish quest_cmd = NetworkManager.instance.getNwQuestBossFinish();

                _parent.status = quest_cmd.getData().status;
                _parent.events = quest_cmd.getData().events;

                _parent.player = quest_cmd.userDataConv(_parent.player);
                break;
        }

        // Clearing this flag last releases every coroutine waiting in _battleFinishConnect.
        _is_finish_connect = false;
    }

    void _nextStep() {
        touch_screen.SetActive(false);

        // Raid or quest enemies other than Monument go to the item animation when treasures exist,
        // or straight to the result; both go through a load effect. A Monument win loads
        // QuestClear, and a loss reconnects to Quest. PvP always ends through cb_endLogic.
        if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
            if(_parent.enemy.kind != NwEnemyConfig.EnemyType.Monument) {
                if(_parent.player.treasures != null && _parent.player.treasures.Length > 0) {
                    //アイテム入手演出に移動
                    LoadEffectManager.instance.create(delegate () {
                        StartCoroutine(_loadItemAnim());
                    });
                }
                else {
                    LoadEffectManager.instance.create(delegate () {
                        cb_endLogic();
                    });
                }
            }
            else {
                if (_parent.status == NwEnemyConfig.BattleResult.Win) {
                    win_anim.Play("BattleWinRelease");
                    SceneManager.instance.loadAdditive("QuestClear", string.Empty, string.Empty);
                }
                else
                {
                    SceneManager.instance.startTopConnect("Quest", true, null, _questConnectFailed);

                }
            }
        }
        else {
            LoadEffectManager.instance.create(delegate () {
                cb_endLogic();
            });
        }
    }

    void _questConnectFailed(NetworkManager.NetworkError err) {
        // Re-arms the touch screen and tap so the player can try the Quest reconnect again.
        touch_screen.SetActive(true);
        _is_next_step = true;
    }

    void _updateLastAttackGauge(NwSDataRaidScriptLogContent log, NwWeaponConfig.WeaponEquipmentArea type) {
        // Adds the add_percent of each non-null slot in the given area. With first ATTACK 5 and
        // second DEFENCE 3, an ATTACK call adds 5, and the gauge animates from its value to that
        // value plus 5 over 0.2 seconds.
        float sabun = 0;

        if(log.first != null && log.first.equipment_area == type) {
            sabun += log.first.add_percent;
        }
        if(log.second != null && log.second.equipment_area == type) {
            sabun += log.second.add_percent;
        }

        ui_manager.setLastAttackGauge(_last_attack_power, _last_attack_power + sabun, 0.2f);
        _last_attack_power += sabun;

    }

    // このメソッドを呼んでいる間は処理停止
    IEnumerator _tutorialMessage(int tutorialId) {
        // When checkMsg reports that a message is shown, this waits until the message's close
        // callback clears the flag. Otherwise it returns in the same frame.
        bool isTutorialStop = false;
        if(TutorialManager.instance.checkMsg(tutorialId, 0, delegate () {
            isTutorialStop = false;
        })) {
            isTutorialStop = true;
        }

        while(isTutorialStop) {
            yield return 0;
        }
    }
    #endregion


    #region 終了
    // 敵撃破時、ドロップがあれば
    IEnumerator _loadItemAnim() {
        // Hides this battle's renderers and switches the background before loading the item scene
        // additively.
        GlobalHelper.SetRendererRecursively(gameObject, false);
        BackGroundManager.instance.change(BackGroundManager.BgType.PARTICLE, bg_itemget_color);
        SceneManager.instance.loadAdditive("GetItemAnim", string.Empty, string.Empty);

        // Polls each frame until the additively loaded scene has created GetItemAnimManager, then
        // has it call cb_endLogic when done.
        while(GetItemAnimManager.instance == null) { yield return false; }

        GetItemAnimManager.instance.setCallBack(cb_endLogic);
    }

    void cb_endLogic() {
        // Releases the downloaded images and the raid effect and avatar bundles, destroys this
        // object, then loads the result scene for the mode additively.
        LoadTextureManager.releaseTexture(TextureType.NWDATA_IMAGE);
        AssetBundleManager.instance.clear(AssetType.RAID_EFFECT);
        AssetBundleManager.instance.clear(AssetType.CHARA_AVATAR);

        Destroy(gameObject);
        if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
            SceneManager.instance.loadAdditive("RaidResult", string.Empty, string.Empty);
        }
        else {
            SceneManager.instance.loadAdditive("PvPResult", string.Empty, string.Empty);
        }
    }

    #endregion
}
