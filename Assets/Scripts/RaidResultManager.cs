/*
 * Drives the raid result screen. It attaches itself under the Raid manager object, sets the win or
 * lose label, background and buttons, passes treasures to the reward board, and then counts up
 * four score boards one after another. After the count it may show a skill-up window, a tutorial
 * message or the enemy's advice before enabling a button. The next button starts the evolve
 * animation when events carry an evolved enemy, else it goes to the Quest or RaidTop scene.
 */
using System;
using UnityEngine;

public class RaidResultManager : MonoBehaviour
{
	/// <summary>
	/// One score panel: its number display, the renderers enabled to gray it out when the score is
	/// zero or less, and the score set at runtime.
	/// </summary>
	[Serializable]
	public class ResultBoard
	{
		public LHNumber num_text;
		
		public Renderer[] gray_objs;
		
		public int score
		{
			get;
			set;
		}
	}
	
	private RaidManager _parent;
	
	public RaidManager debug_manager;

	public RaidEvolveAnimManager evolve_anim;

	public RaidResultSkillupWindow skillup_window;
	
	public Color bg_win_color;
	
	public Color shadow_color = Color.black;
	
	public GameObject[] top_labels;
	
	public RaidRewardBoardManager reward_window;
	
	public LHCommonButton button_quest;
	
	public LHCommonButton button_retry;

	public GameObject help_message;
	
	public ResultBoard[] boards;
	
	public float effect_start_time;
	
	public float effect_time;
	
	public float wait_for_skillupwindow_time;
	
	public Color grayout_color;
	
	/// <summary>
	/// _setData requires exactly this many boards, filled in the order job exp, guild exp, gold,
	/// battle point.
	/// </summary>
	private int _board_num = 4;
	
	public System.Collections.IEnumerator Start ()
	{
		while (!GameController.is_ready) {
			yield return 0;
		}
		
		// When this scene is the loaded level, a debug RaidManager is created and awaited first;
		// debugMode renames it Raid, so play finds it the same way it finds the real one.
		if (Application.loadedLevelName == name) {
			
			_parent = Instantiate (debug_manager) as RaidManager;
			
			_parent.debugMode ();
			
			while (!_parent.is_ready) {
				
				yield return 0;
			}

			LoadEffectManager.instance.release (play);
			
			yield break;
		}
		
		play ();
	}
	
	public void play ()
	{
		// Both buttons start hidden and disabled; _setData shows them, and _nextStep, chkAdvice or
		// the tutorial branch enables them.
		button_quest.setActive (false);
		button_retry.setActive (false);
		button_retry.gameObject.SetActive (false);
		button_quest.gameObject.SetActive (false);

		GameObject raid = GameObject.Find ("Raid");
		
		_parent = raid.GetComponent <RaidManager> ();
		
		transform.parent = _parent.transform;

		SoundManager.instance.playBgm (SoundManager.BgmType.RESULT);

		StartCoroutine (_setData ());

		LoadEffectManager.instance.release ();
	}
	
	private System.Collections.IEnumerator _setData ()
	{
		// エラーダイアログ
		if (_parent.player == null) {
		
			// Without player data an error dialog is raised and no result is set up.
			AssertManager.instance.setAssertType (AssertManager.AssertType.SCENE_TRANSFER);
		
			yield break;
		}
		
		// 勝敗の設定
		if (_parent.status == NwEnemyConfig.BattleResult.WIN) {
			// エスケープ条件がない or そのエスケープが完了している
			if (TutorialManager.isEnd ()) {
				// The quest button is shown only after the tutorial ends, and it stays disabled
				// until _nextStep.
				button_quest.gameObject.SetActive (true);
			}

			BackGroundManager.instance.change (BackGroundManager.BgType.PLAIN, bg_win_color, true);
			
			top_labels [0].renderer.enabled = true;
		} else {
			button_retry.gameObject.SetActive (true);
			top_labels [1].renderer.enabled = true;
			BackGroundManager.instance.change (BackGroundManager.BgType.PLAIN, default(Color), false);
		}
		
		reward_window.setResult (_parent.player.treasures);

		// 各リザルトの数値の設定
		if (boards.Length != _board_num) {
			// Any board count other than four raises an error dialog, after the win or lose
			// display and treasures are already set.
			AssertManager.instance.setAssertType (AssertManager.AssertType.SCENE_TRANSFER);
			yield break;
		}
		
		boards [0].score = _parent.player.got_job_exp;
		boards [1].score = _parent.player.got_guild_exp;
		boards [2].score = _parent.player.got_gold;
		boards [3].score = _parent.player.got_battle_point;
		
		// 数値掃き出し
		for (int i = 0; i < _board_num; i ++) {
			// Every board starts at 0, and a board with a score of zero or less is grayed out and
			// skipped by the count-up.
			boards [i].num_text.setNumber (0);
			
			if (boards [i].score <= 0) {
				_deactiveBoard (i);
			}
		}
		
		yield return new WaitForSeconds (effect_start_time);

		// Each StartCoroutine is awaited, so boards count in order, each taking effect_time unless
		// its score is zero or less.
		yield return StartCoroutine (
			_effectTextNum (boards [0], effect_time)
		);
		yield return StartCoroutine (
			_effectTextNum (boards [1], effect_time)
		);
		yield return StartCoroutine (
			_effectTextNum (boards [2], effect_time)
		);
		yield return StartCoroutine (
			_effectTextNum (boards [3], effect_time)
		);

		// スキルアップ表示
		if (_parent.events != null && _parent.events.before_skill != null && _parent.events.after_skill != null) {
			
			// The skill-up window appears only when events carry both a before and an after skill.
			// Its close callback runs _nextStep, so the tutorial check below is skipped on this
			// path.
			yield return new WaitForSeconds (wait_for_skillupwindow_time);
			
			SoundManager.instance.playJingle (SoundManager.SeType.JOB_SKILLUP);

			RaidResultSkillupWindow window = Instantiate (skillup_window) as RaidResultSkillupWindow;
			
			window.setData (
				_parent.events.after_skill,
				_parent.player,
				_nextStep
			);

			yield break;
		}
		
		// When tutorial message 52 is shown, retry is shown and enabled directly instead of going
		// through _nextStep.
		if (TutorialManager.instance.checkMsg (52, 0.5f, null)) {
			
			button_retry.gameObject.SetActive (true);
			
			button_retry.setActive (true);
		} else {
			_nextStep ();
		}
	}

	private void _deactiveBoard (int index)
	{
		foreach (Renderer ren in boards [index].gray_objs) {
			ren.enabled = true;
		}
	}
	
	private System.Collections.IEnumerator _effectTextNum (ResultBoard board, float effectTime)
	{
		if (board.score <= 0) {
			yield break;
		}
		
		int curNum = 0;

		board.num_text.setNumber (curNum);
		
		SoundManager.instance.playSe (SoundManager.SeType.SCORE);

		float time = 0;

		while (time < effectTime) {
			
			// Linear count-up: with score 1000, effectTime 2 and time 0.5, it shows (int)(0.25 *
			// 1000) = 250. The setNumber after the loop always lands on the exact score.
			curNum = (int)(time / effectTime * board.score);
			
			board.num_text.setNumber (curNum);
			yield return 0;

			// Stops if the number display was destroyed during the frame wait.
			if (board.num_text == null) {
				yield break;
			}
			
			time += Time.deltaTime;
		}
		
		board.num_text.setNumber (board.score);
	}
	
	private void chkAdvice ()
	{
		// Advice comes from the raid battle command. Null data, a null enemy or empty advice
		// enables retry at once; otherwise retry is enabled when the help message closes.
		var data = NetworkManager.instance.getNwRaidBattleAction ().getData ();
		string advice = (data != null && data.enemy != null) ? data.enemy.advice : null;
		if (String.IsNullOrEmpty (advice)) {

			button_retry.setActive (true);

		} else {

			string[] messages = new string[] {advice};

			GameObject obj = Instantiate (help_message) as GameObject;
			HelpMessage script = obj.GetComponent <HelpMessage> ();
			script.open (messages, 0.0f, delegate() {
				 button_retry.setActive (true);
			});
		}
	}
	
	/// <summary>
	/// A win enables the quest button; a loss goes through the advice check before retry is
	/// enabled.
	/// </summary>
	private void _nextStep ()
	{
		if (_parent.status == NwEnemyConfig.BattleResult.WIN) {
			button_quest.setActive (true);
		} else {
			chkAdvice (); 
		}
	}
	
	/// <summary>
	/// An evolved enemy in events leads to the evolve animation instead of a scene change.
	/// </summary>
	protected void cb_pushNext ()
	{
		if (_parent.events != null) {
			
			if (_parent.events.enemy != null) {
				
				_loadEvolve ();
				
			} else {
				
				_nextScene ();
			}
		} else {
			
			_nextScene ();
		}
	}

	protected void cb_pushMypage ()
	{
		SceneManager.instance.startTopConnect ("MyPage");
	}

	private void _nextScene ()
	{
		// 強制終了
		if (TutorialManager.curTutorialType == TutorialType.RAID_BATTLE) {
			
			// During the raid battle tutorial, the evolution tutorial starts instead of the normal
			// transition.
			TutorialManager.instance.StartScene (TutorialType.EVOLUTION);
			
			return;
		}

		if (_parent.status == NwEnemyConfig.BattleResult.WIN) {
			
			// A win clears the cached raid enemy assets before connecting to Quest.
			AssetBundleManager.instance.clear (AssetType.RAID_ENEMY);
			
			SceneManager.instance.startTopConnect ("Quest", true, null, err => {
				
				// On a connection error, _nextScene is registered as the error dialog's callback
				// so the transition can run again.
				AssertManager.instance.setCallback (_nextScene);
			});
		} else {

			SceneManager.instance.startTopConnect ("RaidTop", true, null, err => {
				
				AssertManager.instance.setCallback (_nextScene);
			});
		}
	}
	
	private void _loadEvolve ()
	{
		LoadEffectManager.instance.create (LoadEffectManager.EffectType.STATUS_EFFECT, delegate() {
			RaidEvolveAnimManager anim = Instantiate (evolve_anim) as RaidEvolveAnimManager;
			
			anim.setSprites (_parent.enemy, _parent.events.enemy);
			
			// Runs inside the load effect's callback, after the evolve animation gets the old and
			// the evolved enemy; this result object is then destroyed.
			Destroy (gameObject);
		});
	}
}
