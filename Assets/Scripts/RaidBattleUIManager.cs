/*
 * Drives the raid battle screen: names and levels, the turn banner, the HP and last-attack gauges,
 * skill labels, damage numbers and status effects. Init must run first, because the gauge and
 * skill methods read the RaidManager it stores. Most public methods are coroutines that the caller
 * yields on. The gauge setters instead start their own coroutines and write the new life value
 * back to the parent at once, so a later damage call subtracts from the updated value even while
 * the bar is still moving. Status work is handed to buf_manager and raid_card_manager.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// RB アニメーション制御
/// </summary>
public class RaidBattleUIManager : MonoBehaviour {

	/// <summary>
	/// Stored by Init; its life and max life fields are both read and written by the gauge and
	/// skill methods.
	/// </summary>
	private RaidManager _parent;
	
	public RaidBattleManager raid_battle_manager;
	public RaidCardManager raid_card_manager;
	
	// 初期化系
	public SpriteText player_name_label;
	public SpriteText enemy_name_label;
	public LHSpriteManager player_level_text;
	public LHSpriteManager enemy_level_text;
	public SpriteText player_hp_text;
	public SpriteText enemy_hp_text;
	public UIProgressBar[] player_bar;
	public UIProgressBar[] enemy_bar;
	
	// 352 ターンアニメーション
	public SpriteText skill_name_text;
	public SpriteText skill_frame_text;
	public Animation player_turn_anim;
	public LHNumber player_turn_num;
	public Animation enemy_turn_anim;
	public LHNumber enemy_turn_num;
	public float turn_anim_time;
	public Vector3 job_skill_pos;
	public Vector3 weapon_skill_pos;
	// 355 スキルラベル
	public Animation skill_enemy_cutin_anim;
	public LHSimpleSprite skill_enemy_cutin_sprite;
	public float wait_for_skill_frame;
	public Animation skill_frame_anim;
	public LHSpriteManager skill_frame; // 0: Player, 1: Enemy, 2: UC
	public RaidBattleSkillLabel skill_label;
	public Color skill_enemy_text_color;
	public Transform[] skill_targets;

	// 356 ダメージ更新
	public LHSpriteManager[] damage_dealts; // 0: First, 1: Second, 2: Whole
	public LHSpriteManager[] dealt_critical_labels;
	public LHSpriteManager damage_token;
	public LHSpriteManager token_critical_label;
	public Animation damage_dealt_anim;
	public Animation damage_token_anim;
	
	// 357 状態異常
	public RaidBtlBadStatusManager buf_manager;
	
	// ラストアタック
	public UIProgressBar last_attack_bar;
	public LHText last_attack_text;
	public GameObject last_attack_icon;
	
	public float default_bar_time;

	private int _player_max_life;
	private int _enemy_max_life;
	/// <summary>
	/// Turn number that playTurnAnim draws; it keeps its last value when setTurn is given a value
	/// below 1.
	/// </summary>
	private int _now_turn;
	
	/// <summary>
	/// Values are cast to int and passed to RaidBattleSkillLabel.setData as the texture pattern id.
	/// None is never drawn, because every case that picks a target also picks a type.
	/// </summary>
	public enum EffectLabelType{
		None = -1,
		AtkUp = 1,
		DefUp = 2,
		HpUp  = 3,
		CriUp = 4,
		AvoUp = 5,
		AtkDown = 6,
		DefDown = 7,
	}
	public float wait_for_label_time;
	public float wait_for_label_space_time;
	
	public void Init( RaidManager parent ){
		_parent = parent;
		player_name_label.Text = _parent.player.nickname;
		// C544 OtherEnemy対応
		if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.FOLLOW_RAID){
			enemy_name_label.Text = _parent.enemy.name;
		} else {
			enemy_name_label.Text = _parent.other.nickname;
			enemy_name_label.SetColor(Color.white);
		}
		player_level_text.setNumberValue(_parent.player.level);
		// Follow-raid mode takes the level from the other player, matching the name choice above.
		int enemy_level = (NwEnemyConfig.battle_mode!=NwEnemyConfig.BattleMode.FOLLOW_RAID) ? _parent.enemy.level : _parent.other.level;
		enemy_level_text.setNumberValue(enemy_level);
		
		buf_manager.init();
		
		// Off the renderer of animated items
		GlobalHelper.SetRendererRecursively(skill_frame_anim.gameObject, false);
		GlobalHelper.SetRendererRecursively(damage_dealt_anim.gameObject, false);
		GlobalHelper.SetRendererRecursively(damage_token_anim.gameObject, false);
	}
	
	// turn
	public void setTurn( int turn ){
		// Turns below 1 are ignored, leaving the previous number in place.
		if(turn<1){return;}
		_now_turn = turn;
	}
	/// <summary>
	/// Waits for the fixed turn_anim_time, not for the banner animation to finish.
	/// </summary>
	public IEnumerator playTurnAnim( bool isPlayer ){
		if(isPlayer){
			player_turn_num.setNumber(_now_turn);
			player_turn_anim.Play();
		} else {
			enemy_turn_num.setNumber(_now_turn);
			enemy_turn_anim.Play();
		}
		yield return new WaitForSeconds(turn_anim_time);
	}
	
	// hp
	public void setPlayerGauge( int before = -1, int after = -1, float time = -1f ){
		// A negative before or after means the current life point, so calling it with no arguments
		// redraws the bar at its present value.
		if(before < 0){ before = _parent.player_life_point; }
		if(after < 0){ after = _parent.player_life_point; }
		// Bars take fractions of max life: before 300 and after 150 with max 600 animate from 0.5
		// to 0.25.
		StartCoroutine(_setGauge(player_bar, (float)before/_parent.player_max_life_point, (float)after/_parent.player_max_life_point, time));
		StartCoroutine(_setHpText(player_hp_text, before, after, _parent.player_max_life_point, time));
		// Stored immediately, while the bar and text keep animating for the given time.
		_parent.player_life_point = after;
	}
	public void setEnemyGauge( int before = -1, int after = -1, float time = -1f ){
		if(before < 0){ before = _parent.enemy_life_point; }
		if(after < 0){ after = _parent.enemy_life_point; }
		StartCoroutine(_setGauge(enemy_bar, (float)before/_parent.enemy_max_life_point, (float)after/_parent.enemy_max_life_point, time));
		StartCoroutine(_setHpText(enemy_hp_text, before, after, _parent.enemy_max_life_point, time));
		_parent.enemy_life_point = after;
	}
	/// <summary>
	/// Values are percents. Unlike the HP setters, negative values are passed on as they are, not
	/// replaced.
	/// </summary>
	public void setLastAttackGauge( float before = -1, float after = -1, float time = -1f ){
		StartCoroutine(_setLAGauge(before, after, time));
	}
	// ゲージ
	private IEnumerator _setGauge( UIProgressBar[] bar, float before, float after, float time ){
		// A negative time selects default_bar_time.
		if(time < 0){ time = default_bar_time; }
		
		// bar[0] is the front bar and bar[1] the trailing one. On a drop, bar[0] jumps to the new
		// value and bar[1] slides down behind it; on a rise, both slide up together.
		if(before >= after){
			bar[0].Value = after;
		}
		float rest_time = time;
		
		while(rest_time > 0){
			if(before < after){
				// Progress is 1 - rest_time/time. With time 1 and rest 0.25, progress is 0.75, so
				// going from 0.2 to 0.6 gives 0.5.
				bar[0].Value = before + (1f-(rest_time/time))*(after-before);
			}
			bar[1].Value = before + (1f-(rest_time/time))*(after-before);
			yield return 0;
			rest_time -= Time.deltaTime;
		}
		// The exact target is set after the loop, since the last frame usually stops short of
		// progress 1. With time 0 the loop is skipped and the bars jump.
		bar[0].Value = after;
		bar[1].Value = after;
	}
	// ゲージテキスト
	private IEnumerator _setHpText( SpriteText hpText, int before, int after, int max, float time ){
		if(time < 0){ time = default_bar_time; }
		float rest_time = time;

		while(rest_time > 0){
			// Truncated each frame. Counting from 300 to 150 at progress 0.25 shows 262.
			int temp = (int)(before + (1f-(rest_time/time))*(after-before));
			hpText.Text = string.Format(TextManager.getText("raid_battle_hp"), temp, max);
			yield return 0;
			rest_time -= Time.deltaTime;
		}
		// The text format from key raid_battle_hp takes the current value and the max.
		hpText.Text = string.Format(TextManager.getText("raid_battle_hp"), after, max);
	}
	// ラストアタック
	private IEnumerator _setLAGauge( float before, float after, float time ){
		if(time < 0){ time = default_bar_time; }
		// Only after is rounded, to two decimals; before is used as given.
		after = (float)System.Math.Round(after, 2);
		float rest_time = time;
		// Percent becomes a bar fraction: 45 becomes 0.45.
		float before_tmp = before * 0.01f;
		float after_tmp = after * 0.01f;

		while(rest_time > 0){
			last_attack_bar.Value = before_tmp + (1f-(rest_time/time))*(after_tmp-before_tmp);
			// The text shows the interpolated percent truncated to a whole number.
			string str = string.Format(TextManager.getText("pvp_battle_percent"), ((int)(before + (1f-(rest_time/time))*(after-before))).ToString());
			last_attack_text.setTextValue(str);
			yield return 0;
			rest_time -= Time.deltaTime;
		}
		last_attack_bar.Value = after_tmp;
		last_attack_text.setTextValue(string.Format(TextManager.getText("pvp_battle_percent"), ((int)after).ToString()));
		// At 100 or more the percent text is hidden and the icon shown; below 100 it is the
		// reverse.
		last_attack_text.gameObject.SetActive((after < 100f));
		last_attack_icon.SetActive((after >= 100f));
	}

	// 352
	/// <summary>
	/// スキルラベルのアニメーション
	/// </summary>
	/// <param name="skill">スキルデータ</param>
	/// <param name="isJobSkill">ジョブスキルか</param>
	/// <param name="isPlayer">主人公か</param>
	/// <param name="isFirst">ラストアタックやスキルバーに</param>
	public IEnumerator skillEffect( NwSDataLogSkill skill, bool isJobSkill, bool isPlayer=true, bool isFirst=true ){
		// Order: skill text, the enemy cut-in if any, frame in, hold, frame out, then one label or
		// status step per pattern in skill.pattern.
		setSkillText(skill.name, isJobSkill, isPlayer);
		// スキル名アナウンス
		if(!isPlayer){
			// Enemy skills wait for the cut-in before the frame appears.
			yield return StartCoroutine(playCutinEffect());
		}
		
		// バフアニメーション
		skill_frame_anim.transform.localPosition = isJobSkill ? job_skill_pos : weapon_skill_pos;
		// Frame sprite 0 for the player and 1 for the enemy.
		skill_frame.setAnim(0, isPlayer ? 0 : 1);
		skill_frame_anim.Play("BattleSkillLabelIn");
		while(skill_frame_anim.isPlaying){
			yield return 0;
		}
		// 待機
		yield return new WaitForSeconds(wait_for_label_time);
		// The out animation is started but not awaited, so labels begin while it plays.
		skill_frame_anim.Play("BattleSkillLabelOut");
		
		// 何人目をターゲットにするか
		int player_job_skill_target = isPlayer ? 0 : 1;
		int enemy_job_skill_target = isPlayer ? 1 : 0;
		int player_weapon_skill_target = isPlayer ? 2 : 3;
		int enemy_weapon_skill_target = isPlayer ? 3 : 2;
		
		// ラベルアニメーション
		foreach(NwSkillConfig.PatternKind pattern in skill.pattern){
			// Stays -1 for the status patterns and unlisted ones, which then skip label creation.
			int targetId = -1;
			bool isUpLabel = true;
			EffectLabelType labelType = EffectLabelType.None;
			
			NwSkillConfig.BufStatusKind buffKind = NwSkillConfig.BufStatusKind.NONE;
			switch(pattern){
			case NwSkillConfig.PatternKind.SELF_ATTACK_UP:
				labelType = EffectLabelType.AtkUp;
				// Self and pair buffs label the side that used the skill.
				targetId = isJobSkill ? player_job_skill_target : player_weapon_skill_target;
				break;
			case NwSkillConfig.PatternKind.SELF_DEFENSE_UP:
				labelType = EffectLabelType.DefUp;
				targetId = isJobSkill ? player_job_skill_target : player_weapon_skill_target;
				break;
			case NwSkillConfig.PatternKind.SELF_CRITICAL_UP:
				labelType = EffectLabelType.CriUp;
				targetId = isJobSkill ? player_job_skill_target : player_weapon_skill_target;
				break;
			case NwSkillConfig.PatternKind.SELF_AVOID_UP:
				labelType = EffectLabelType.AvoUp;
				targetId = isJobSkill ? player_job_skill_target : player_weapon_skill_target;
				break;
			case NwSkillConfig.PatternKind.SELF_MAX_LIFE_UP:
				labelType = EffectLabelType.HpUp;
				targetId = isJobSkill ? player_job_skill_target : player_weapon_skill_target;
				// The max is raised before the gauge call so both fractions use the new maximum.
				// Before 500 and after 600 animate from about 0.83 to 1.0.
				_parent.player_max_life_point = skill.after_life_point;
				setPlayerGauge(skill.before_life_point, skill.after_life_point);
				break;
			case NwSkillConfig.PatternKind.OTHER_ATTACK_DOWN:
				labelType = EffectLabelType.AtkDown;
				isUpLabel = false;
				// Debuffs label the opposing side's slot and use the Down animation.
				targetId = isJobSkill ? enemy_job_skill_target : enemy_weapon_skill_target;
				break;
			case NwSkillConfig.PatternKind.OTHER_DEFENSE_DOWN:
				labelType = EffectLabelType.DefDown;
				isUpLabel = false;
				targetId = isJobSkill ? enemy_job_skill_target : enemy_weapon_skill_target;
				break;
			case NwSkillConfig.PatternKind.PAIR_ATTACK_UP:
				labelType = EffectLabelType.AtkUp;
				targetId = isJobSkill ? player_job_skill_target : player_weapon_skill_target;
				break;
			case NwSkillConfig.PatternKind.PAIR_CRITICAL_UP:
				labelType = EffectLabelType.CriUp;
				targetId = isJobSkill ? player_job_skill_target : player_weapon_skill_target;
				break;
			case NwSkillConfig.PatternKind.ATTACK_DOWN_TO_NEXT_ENEMY:
			case NwSkillConfig.PatternKind.ATTACK_DOWN_TO_ALL_ENEMIES:
			case NwSkillConfig.PatternKind.ATTACK_DOWN_TO_NEXT_TWO_ATTACK:
			case NwSkillConfig.PatternKind.ATTACK_DOWN_TO_ALL_ENEMIES_STACK:
			case NwSkillConfig.PatternKind.ATTACK_DOWN_TO_ALL_ENEMIES_WITHOUT_RIOT:
			case NwSkillConfig.PatternKind.ATTACK_DOWN_TO_NEXT_ENEMY_STACK:
			case NwSkillConfig.PatternKind.ATTACK_DOWN_TO_ALL_ENEMIES_STACK_WITHOUT_RIOT:
				// ラベル無しの弱体化
				buffKind = NwSkillConfig.convertPatternToBadStatusKind(pattern);
				yield return StartCoroutine(raid_card_manager.setBufEffect(buf_manager.getBuffData(buffKind), isPlayer, isFirst));
				break;

			// 状態異常付与
			case NwSkillConfig.PatternKind.SELF_PROTECT_POISON:
			case NwSkillConfig.PatternKind.MEMBERS_ATTACK_PROTECT_SLIP_DAMAGE_MULTIPLE:
			case NwSkillConfig.PatternKind.SELF_PROTECT_CONFUSION:
			case NwSkillConfig.PatternKind.MEMBERS_ATTACK_PROTECT_MUGEN_STATUS_MULTIPLE:
			case NwSkillConfig.PatternKind.SELF_PROTECT_STUN:
			case NwSkillConfig.PatternKind.MEMBERS_ATTACK_PROTECT_1_TURN_MULTIPLE:
			case NwSkillConfig.PatternKind.MEMBERS_DEFENSE_PROTECT_SINGLE:{
				buffKind = NwSkillConfig.convertPatternToBadStatusKind(pattern);
				// Waits for the protect status to be added before the next pattern.
				yield return StartCoroutine(buf_manager.addProtectStatus(buffKind, isPlayer));
			} break;

			// 異常解除
			case NwSkillConfig.PatternKind.SELF_RECOVER_POISON:
			case NwSkillConfig.PatternKind.MEMBERS_RECOVERY_SLIP_DAMAGE_MULTIPLE:
			case NwSkillConfig.PatternKind.MEMBERS_RECOVERY_ATTACK_PROTECT_SINGLE:
			case NwSkillConfig.PatternKind.MEMBERS_RECOVERY_ATTACK_PROTECT_MULTIPLE:
			case NwSkillConfig.PatternKind.MEMBERS_RECOVERY_DEFENSE_PROTECT_SINGLE:
				// Short pause, then waits for the recovery effect to finish.
				yield return new WaitForSeconds(0.15f);
				buffKind = NwSkillConfig.convertPatternToBadStatusKind(pattern);
				yield return StartCoroutine(buf_manager.recoveryStatus(buffKind, isPlayer));
				break;
			default:
				break;
			}
			
			// Chosen before the target check, but only used when a label is made.
			string labelAnimName = isUpLabel ? "BattleSkillUp" : "BattleSkillDown";
			// ラベル
			if(targetId < 0){ continue; }
			// A copy of the label prefab is placed at the slot's origin; the copy destroys itself
			// when its animation ends.
			RaidBattleSkillLabel label = Instantiate(skill_label) as RaidBattleSkillLabel;
			label.transform.parent = skill_targets[targetId];
			label.transform.localPosition = Vector3.zero;
			label.setData((int)labelType, labelAnimName);
			// One sound per label shown; the wait below spaces out successive labels.
			SoundManager.instance.playSe(SoundManager.SeType.BATTLE_RAIDBOSS_UPDEBUFF_VOICE);
			// ラベルだけバトルボイスは再生する
			yield return new WaitForSeconds(wait_for_label_space_time);
		}
	}

	/// <summary>
	/// Shows a horizontal strip of the enemy texture, centred on the animation's center_y, inside
	/// the cut-in sprite.
	/// </summary>
	private IEnumerator playCutinEffect(){
		Texture2D tex = raid_battle_manager.enemy_texture;
		NwSDataAnimation animation = null;
		
		if(NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.FOLLOW_RAID){
			// Normal mode keeps the sprite width; follow-raid mode uses the full texture width.
			skill_enemy_cutin_sprite.SetTexture(tex, skill_enemy_cutin_sprite.width, skill_enemy_cutin_sprite.height);
			animation = _parent.enemy.animation;
		} else {
			skill_enemy_cutin_sprite.SetTexture(tex, tex.width, skill_enemy_cutin_sprite.height);
			animation = _parent.other.animation;
		}
		// tex.height - center_y turns center_y into a distance from the bottom, and half the
		// sprite height centres the strip. The result is clamped into the texture. Example: height
		// 512, center_y 100, sprite height 128 gives 348, under the 384 limit.
		float startY = tex.height - animation.center_y - skill_enemy_cutin_sprite.height*0.5f;
		if( startY < 0 ){ startY = 0f; }
		if( startY > (tex.height - skill_enemy_cutin_sprite.height) ){ startY = tex.height - skill_enemy_cutin_sprite.height; }
		// Normalised UVs: in the example, y is 348/512 ≈ 0.68 and the height is 0.25, across the
		// full width.
		Rect enemyRect = new Rect(0f, startY/tex.height, 1f, skill_enemy_cutin_sprite.height/tex.height);
		skill_enemy_cutin_sprite.SetUVs(enemyRect);
		GlobalHelper.SetRendererRecursively(skill_enemy_cutin_anim.gameObject, true);
		skill_enemy_cutin_anim.Play();
		// Waits the fixed wait_for_skill_frame, not for the cut-in to end.
		yield return new WaitForSeconds(wait_for_skill_frame);
	}
	
	/// <summary>
	/// Player skills are labelled by skill type in white. Enemy skills always use EnemySkill in
	/// skill_enemy_text_color, whatever isJobSkill is.
	/// </summary>
	public void setSkillText( string skillName, bool isJobSkill, bool isPlayer ){
		string prefix = string.Empty;
		Color color = Color.white;
		if(isPlayer){
			prefix = isJobSkill ? "JobSkill" : "WeaponSkill";
		} else {
			prefix = "EnemySkill";
			color = skill_enemy_text_color;
		}
		skill_name_text.Text = skillName;
		skill_frame_text.Text = prefix;
		
		skill_name_text.SetColor(color);
		skill_frame_text.SetColor(color);
	}
	

	// 356
	public IEnumerator playerDamageNumber( NwSDataRaidScriptLogContent userLog ){
		// Renderers go on first; each hit slot is then shown only if that hit exists with damage
		// of 0 or more.
		GlobalHelper.SetRendererRecursively(damage_dealt_anim.gameObject, true);
		
		// ダメージ値の表示
		bool isAttack = false;
		if(userLog.first != null && userLog.first.damage >= 0){
			damage_dealts[0].setNumberValue(userLog.first.damage);
			damage_dealts[0].renderer.enabled = true;
			// A hit's critical label shows only when that hit is critical.
			dealt_critical_labels[0].renderer.enabled = userLog.first.kind == NwWeaponConfig.DamageKind.CRITICAL;
			isAttack = true;
		} else {
			damage_dealts[0].renderer.enabled = false;
			dealt_critical_labels[0].renderer.enabled = false;
		}
		
		if(userLog.second != null && userLog.second.damage >= 0){
			damage_dealts[1].setNumberValue(userLog.second.damage);
			damage_dealts[1].renderer.enabled = true;
			dealt_critical_labels[1].renderer.enabled = userLog.second.kind == NwWeaponConfig.DamageKind.CRITICAL;
			isAttack = true;
		} else {
			damage_dealts[1].renderer.enabled = false;
			dealt_critical_labels[1].renderer.enabled = false;
		}
		
		// With no hits, the display is hidden and the method ends at once without touching the
		// enemy gauge.
		if(!isAttack){
			GlobalHelper.SetRendererRecursively(damage_dealt_anim.gameObject, false);
		}
		if(isAttack){
			// The total slot shows userLog.damage as given, not a sum of the two hits.
			damage_dealts[2].setNumberValue(userLog.damage);
			damage_dealt_anim.Play();
			// Clamped at zero. The gauge animates in its own coroutine, and this method waits only
			// for the dealt animation.
			int enemy_life_point = Mathf.Max(_parent.enemy_life_point-userLog.damage,0);
			setEnemyGauge(-1, enemy_life_point);
			while(damage_dealt_anim.isPlaying){
				yield return 0;
			}
			// 明示的にオフにする
			GlobalHelper.SetRendererRecursively(damage_dealt_anim.gameObject, false);
		}
	}
	
	/// <summary>
	/// Unlike playerDamageNumber, this always plays, even with no hits, and shows enemyLog.damage.
	/// </summary>
	public IEnumerator enemyDamageNumber( NwSDataRaidScriptLogContent enemyLog ){
		GlobalHelper.SetRendererRecursively(damage_token_anim.gameObject, true);
		
		// ダメージ値の表示
		damage_token.setNumberValue(enemyLog.damage);
		
		// ボスの同じターンにクリティカルがあった場合, トークンにクリティカルを付与
		bool isFirstCritical = enemyLog.first != null && enemyLog.first.kind == NwWeaponConfig.DamageKind.CRITICAL;
		bool isSecondCritical = enemyLog.second != null && enemyLog.second.kind == NwWeaponConfig.DamageKind.CRITICAL;
		// The single token critical label shows if either hit was critical.
		token_critical_label.renderer.enabled = isFirstCritical || isSecondCritical;

		damage_token_anim.Play();
		int player_life_point = Mathf.Max(_parent.player_life_point-enemyLog.damage,0);
		setPlayerGauge(-1, player_life_point);
		while(damage_token_anim.isPlaying){
			yield return 0;
		}
		// 明示的にオフにする
		GlobalHelper.SetRendererRecursively(damage_token_anim.gameObject, false);
	}

	// 状態異常処理に必要なのでいる
	public IEnumerator playBadStatusEffect( NwSDataRaidScriptLogContent atk, NwSDataRaidScriptLogContent def, bool isPlayer ){
		// 攻撃側
		// 状態異常
		if(atk.first != null && atk.first.add_bad_status!=null){
			for(int i=0; i<atk.first.add_bad_status.Length;i++){
				yield return StartCoroutine(buf_manager.addStatus(atk.first.add_bad_status[i],def.protect_bad_status,isPlayer));
			}
		}
		if(atk.second != null && atk.second.add_bad_status!=null){
			for(int i=0; i<atk.second.add_bad_status.Length;i++){
				yield return StartCoroutine(buf_manager.addStatus(atk.second.add_bad_status[i],def.protect_bad_status,isPlayer));
			}
		}
	}
	
	// 357 
	public IEnumerator poisonDamageEffect( NwSDataRaidScriptLogContent log, bool isPlayer, DefaultCallback del=null ){
		// With no poison damage, it ends immediately without waiting.
		if(log.poison_damage <= 0){ yield break; }
		yield return new WaitForSeconds(0.5f);
		// The poison effect plays on the side opposite isPlayer and is not awaited. The callback
		// runs 0.7 seconds later, before any number appears.
		StartCoroutine(buf_manager.playEffectAnim(NwSkillConfig.BufStatusKind.POISON, !isPlayer));
		yield return new WaitForSeconds(0.7f);
		if(del != null){ del(); }
		// With isPlayer true the damage appears on the token side and lowers the player gauge;
		// otherwise it appears on the dealt side and lowers the enemy gauge.
		if(isPlayer){
			// 敵の表示
			GlobalHelper.SetRendererRecursively(damage_token_anim.gameObject, true);
			
			// クリティカル解除
			token_critical_label.renderer.enabled = false;
			
			// ダメージ値の表示
			damage_token.setNumberValue(log.poison_damage);
	
			damage_token_anim.Play();
			int player_life_point = Mathf.Max(_parent.player_life_point - log.poison_damage,0);
			setPlayerGauge(-1, player_life_point);
			while(damage_token_anim.isPlaying){
				yield return 0;
			}
			// 明示的にオフにする
			GlobalHelper.SetRendererRecursively(damage_token_anim.gameObject, false);
		} else {
			// 与ダメ表示
			GlobalHelper.SetRendererRecursively(damage_dealt_anim.gameObject, true);
			
			// クリティカルは全部OfF
			dealt_critical_labels[0].renderer.enabled = false;
			// Only the total slot is set for poison, shown with the BattlePlayerPoisonDamage clip.
			dealt_critical_labels[1].renderer.enabled = false;
			
			// 全与ダメ欄を使う
			damage_dealts[2].setNumberValue(log.poison_damage);
			damage_dealt_anim.Play("BattlePlayerPoisonDamage");
			int enemy_life_point = Mathf.Max(_parent.enemy_life_point - log.poison_damage,0);
			setEnemyGauge(-1, enemy_life_point);
			while(damage_dealt_anim.isPlaying){
				yield return 0;
			}
			// 明示的にオフにする
			GlobalHelper.SetRendererRecursively(damage_dealt_anim.gameObject, false);
		}
	}
	
	// 自然解除
	public IEnumerator autoRecoveryEffect( NwSDataRaidScriptLogContent log, bool isPlayer ){
		// Waits 0.5 seconds only when there is something to recover. The recover calls are plain
		// calls and run in the same frame.
		if(log.recovery_bad_status != null){
			int cnt = log.recovery_bad_status.Length;
			if(cnt > 0){
				yield return new WaitForSeconds(0.5f);
				for(int i=0; i< cnt; i++){
					buf_manager.autoRecoveryStatus(log.recovery_bad_status[i], isPlayer);
				}
			}
		}
	}
	
	// 防御状態解除
	public IEnumerator autoRemoveDefEffect( NwSDataRaidScriptLogContent log, bool isPlayer ){
		if(log.remove_def_status != null){
			int cnt = log.remove_def_status.Length;
			if(cnt > 0){
				// Same pattern as autoRecoveryEffect, with a 0.3 second wait.
				yield return new WaitForSeconds(0.3f);
				for(int i=0; i< cnt; i++){
					buf_manager.delProtectStatus(log.remove_def_status[i], isPlayer);
				}
			}
		}
	}
	
	/// <summary>
	/// プレイヤーの属性アニメーション再生
	/// </summary>
	public void playElementEffect( NwSDataRaidScriptLogContent log, bool isPlayer ){
		// Each hit present plays its element effect. Both start in the same call, without waiting.
		if(log.first != null){
			buf_manager.playElementEffectAnim(log.first.element_dmg_kind, isPlayer);
		}
		if(log.second != null){
			buf_manager.playElementEffectAnim(log.second.element_dmg_kind, isPlayer);
		}
	}
	
	/// <summary>
	/// スタンエフェクトの再生
	/// </summary>
	public IEnumerator playStunEffect( bool isPlayer ){
		// Plays the stun effect for the side opposite isPlayer and waits for it to finish.
		yield return StartCoroutine(buf_manager.playEffectAnim(NwSkillConfig.BufStatusKind.STUN, !isPlayer));
	}
}
