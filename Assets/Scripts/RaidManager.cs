/*
 * Holds the state of one battle, read by the VS and result scenes. Once GameController is ready,
 * it takes the raid action, or the boss quest action while the raid command is still initializing,
 * or the PvP action in PvP mode. It copies that data into public properties, sets is_ready and
 * loads the matching VS scene additively. Other scenes locate it by the object name Raid and wait
 * on is_ready. OnDestroy resets the command that matches the battle mode.
 */
using UnityEngine;

public class RaidManager : MonoBehaviour
{
	public long battle_id
	{
		get;
		set;
	}
	
	public NwEnemyConfig.BattleResult status
	{
		get;
		set;
	}

	public NwSDataRaidActionUser player
	{
		get;
		set;
	}
	
	public NwSDataRaidEnemy enemy
	{
		get;
		set;
	}
	
	public NwSDataRaidEvent events
	{
		get;
		set;
	}
	
	public NwSDataRaidScript script
	{
		get;
		set;
	}
	
	public int player_life_point
	{
		get;
		set;
	}
	
	public int enemy_life_point
	{
		get;
		set;
	}
	
	public int player_max_life_point
	{
		get;
		set;
	}
	
	public int enemy_max_life_point
	{
		get;
		set;
	}
	
	public NwSDataRaidActionUser other
	{
		get;
		set;
	}
	
	public bool is_ready
	{
		get;
		set;
	}
	
	private NwRaidBattleAction _cmd_raid_battle_action;
	private NwDataRaidBattleAction _raid_action;
	private NwDataQuestBossAction _boss_action;
	private NwPvPAction _cmd_pvp_action;
	
	public System.Collections.IEnumerator Start ()
	{
		while (!GameController.is_ready) {
			yield return 0;
		}
		
		FooterManager.instance.hide ();

		if (NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
			// cmd取得
			_cmd_raid_battle_action = NetworkManager.instance.getNwRaidBattleAction ();
			
			// 初期化中だったら、抜ける
			if (_cmd_raid_battle_action.isInit ()) {
				
				// This branch runs only while the raid command is initializing; without boss data
				// the coroutine ends and is_ready stays false.
				_boss_action = NetworkManager.instance.getNwQuestBossAction ().getData ();
				
				// ボスクエスト
				if (_boss_action != null) {
					_initBossEnemy ();
				}
				
				yield break;
			}

			// レイドデータ
			_raid_action = _cmd_raid_battle_action.getData ();
			
			_initRaidEnemy ();
			
		} else {
			// cmd取得
			_cmd_pvp_action = NetworkManager.instance.getNwPvPAction();
			
			_initPvPEnemy();
		}
	}
	
	/// <summary>
	/// Renames the object to Raid, the name that play in the result and VS managers passes to
	/// GameObject.Find.
	/// </summary>
	public void debugMode ()
	{
		BackGroundManager.instance.change (BackGroundManager.BgType.PLAIN, default (Color), false);
		
		name = "Raid";

		LoadEffectManager.instance.create (LoadEffectManager.EffectType.STATUS_EFFECT);
	}
	
	private void _initRaidEnemy ()
	{
		battle_id = _raid_action.battle_id;
		
		status = _raid_action.status;
		
		player = _raid_action.user;
		
		enemy = _raid_action.enemy;

		events = _raid_action.events;
		
		script = _raid_action.script;
		
		// The VS scene loads only when the current level name equals this object's name; a debug
		// copy created from another scene just becomes ready.
		is_ready = true;
		
		if (Application.loadedLevelName == name) {
			
			_startAnimation ();
		}
	}
	
	private void _initBossEnemy ()
	{
		battle_id = _boss_action.battle_id;
		
		status = _boss_action.status;
		
		player = _boss_action.user;
		
		enemy = _boss_action.enemy;
		
		script = _boss_action.script;
		
		is_ready = true;
		
		if (Application.loadedLevelName == name) {
			
			_startAnimation ();
		}
	}
	
	private void _initPvPEnemy ()
	{
		battle_id = _cmd_pvp_action.getData().battle_id;
		
		status = _cmd_pvp_action.getData().status;
		
		player = _cmd_pvp_action.getData().user;
		
		other = _cmd_pvp_action.getData().enemy;

		script = _cmd_pvp_action.getData().script;
		
		is_ready = true;
		
		// PvP starts the VS scene without the level-name check that the raid and boss paths use.
		_startAnimation();
	}
	
	private void _startAnimation ()
	{
		if (NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
			SceneManager.instance.loadAdditive ("RaidVS");
		} else {
			SceneManager.instance.loadAdditive ("PvPVS");
		}
		
		// Releases the loading effect with 0.6 passed as its time argument while the VS scene
		// loads additively.
		LoadEffectManager.instance.release (null, 0.6f);
	}
	
	/// <summary>
	/// Reads the battle mode again at destroy time to choose which command to reset.
	/// </summary>
	public void OnDestroy ()
	{
		if (NwEnemyConfig.battle_mode != NwEnemyConfig.BattleMode.PVP) {
			_cmd_raid_battle_action.resetCmd ();
		} else {
			// リセット
			_cmd_pvp_action.resetCmd ();
		}
	}
}
