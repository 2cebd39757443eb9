/*
 * Plays the presentation for the event the player lands on during a quest. setActionData stores
 * the server's action result, and action then picks a branch by its kind and remembers a delegate
 * to call when the presentation ends. The battle, item, recovery, gold and material branches end
 * in _endSubEffect, which first shows an avatar window when avatars were obtained and then calls
 * that delegate. The raid boss and quest boss branches instead request boss data and load an
 * additive animation scene. During an enemy encounter, a tap switches Time.timeScale to
 * time_scale_rate until _stop_skip restores it to 1.
 */
using UnityEngine;
using System.Collections;

public class QuestActionManager : MonoBehaviour 
{
	/// <summary>
	/// Continuation passed to action; it is called once the event's presentation has finished.
	/// </summary>
	public delegate    void QuestActionDelegate();

	private QuestActionDelegate 		_delegate					= null;
	
	public QuestManager					quest_manager;
	public QuestMonsterBattle			battle_manager;
	public QuestDetailManager			detail_manager;
	public QuestFriendWindowManager		friend_manager;
	public QuestStampManager			stamp_manager;
	public Animation					black_board_anim;
	public AnimSceneLogic				levelup_anim_base;
	public Transform					levelup_anim_target;
	public Animation					get_label_anim;
	public LHNumber						get_exp_num;
	public LHNumber						get_money_num;
	public Animation					map_anim;
	public Animation					roulette_anim;
	public Animation					ui_slide_anim;
	public float						get_label_time;
	public float						wait_for_material_anim;
	public Animation					complete_label_anim;
	public CompositionAnimManager		composition_manager;
	public GameObject[]					deactive_objects;
	public GetWeaponWindow				get_weapon_window;
	public float						wait_avatar_time;
	public CompositionAvaterResultWindow	avatar_window;
	public GameObject					news_label;
	/// <summary>
	/// Integer time scale used while skipping, e.g. 3 plays the battle three times as fast.
	/// </summary>
	public int							time_scale_rate;
	
	private AnimSceneLogic				_levelup_anim				= null;
	private NwDataQuestAction			_quest_action				= null;
	private NwSDataQuestValue			_values						= null;
	/// <summary>
	/// True only while an enemy battle animation may be sped up by a tap.
	/// </summary>
	private bool						_is_skip					= false;
	
	public void Awake()
	{
		detail_manager.gameObject.SetActive( false );
		friend_manager.gameObject.SetActive( false );
	}
	
	public void Update()
	{
		// Only the first tap acts, since the flag is cleared before speeding up.
		if (_is_skip && Input.GetMouseButtonDown(0)) {
			_is_skip = false;
			_play_skip();
		}
	}
	
	/// <summary>
	/// Must be called before action, which reads values and kind from this data.
	/// </summary>
	public void setActionData( NwDataQuestAction questAction )
	{
		_quest_action		= questAction;
	}
	
	
	/// <summary>
	/// Shows the gained exp and gold and waits get_label_time seconds for the label animation.
	/// </summary>
	public IEnumerator actionGetLabel()
	{
		get_exp_num.setNumber( _quest_action.exp );
		get_money_num.setNumber( _quest_action.gold );
		get_label_anim.Play();
		
		yield return new WaitForSeconds( get_label_time );
	}
	
	
	public IEnumerator actionLevelup()
	{
		// Captured by the animation callback; the loop below waits one frame at a time until the
		// callback clears it.
		bool isPlaying												= true;
		
		// Parented under levelup_anim_target at its origin so it plays in place, then destroyed
		// after the callback fires.
		AnimSceneLogic _levelup_anim								= Instantiate( levelup_anim_base ) as AnimSceneLogic;
		_levelup_anim.transform.parent								= levelup_anim_target;
		_levelup_anim.transform.localPosition						= Vector3.zero;
		_levelup_anim.setCallback( new AnimCallBack(delegate{ 	
			isPlaying												= false;
		}));
		
		_levelup_anim.startAnimations();
		SoundManager.instance.playJingle( SoundManager.SeType.GS_TYPE_FANFARE_02 );
		
		while( isPlaying ) {
			yield return 0;
		}
		
		Destroy( _levelup_anim.gameObject );
	}
	
	
	/// <summary>
	/// アクション呼び出し元
	/// </summary>
	public void action( QuestActionDelegate del )
	{
		_delegate		= del;
		_values			= _quest_action.values;
		
		//マスアクションの種類によって条件分岐
		switch( _quest_action.kind ){
		case NwQuestConfig.EventKind.NONE:
			_endSubEffect();
			break;
		case NwQuestConfig.EventKind.ENEMY:
			_actionEnemy();
			break;
		case NwQuestConfig.EventKind.RAID_BOSS:
			_actionRaidEnemy();
			break;
		case NwQuestConfig.EventKind.TREASURE:
			_actionGetItem();
			break;
		case NwQuestConfig.EventKind.STAMINA:
			_actionStaminaRecover();
			break;
		case NwQuestConfig.EventKind.BATTLE_COST:
			_actionBPRecover();
			break;
		case NwQuestConfig.EventKind.GOLD:
			_actionGetGold();
			break;
		case NwQuestConfig.EventKind.GET_MATERIAL:
			StartCoroutine(_actionGetMaterial());
			break;
		case NwQuestConfig.EventKind.FEVER:
			_actionFever();
			break;
		case NwQuestConfig.EventKind.QUEST_ENEMY:
			_actionQuestEnemyBattle();
			break;
		}
	}
	
	
	/// <summary>
	/// 敵と出会う処理
	/// </summary>
	private void _actionEnemy()
	{
		// Lets a tap speed up the battle until _actionAfterBattle stops skipping.
		_is_skip = true;
		map_anim.Play( "MapCameraSlideOut" );
		roulette_anim.Play( "RouletteSlideOut" );
		ui_slide_anim.Play( "MapUISlideOut" );
		black_board_anim.Play( "QuestBlackBoardIn" );
		
		// Without a helper the battle ends in the stamina window; with one, the friend battle is
		// followed by the friend window before finishing.
		if (null == _values.helper) {
			battle_manager.playBattleAnim( _values, new QuestMonsterBattle.QuestBattleDelegate(delegate{
				_actionAfterBattle( new QuestDetailManager.QuestDetailDelegate(_endSubEffect) );
			}));
		} else {
			battle_manager.playFriendBattleAnim( _values, new QuestMonsterBattle.QuestBattleDelegate(delegate{
				_actionAfterBattle( new QuestDetailManager.QuestDetailDelegate(_actionFriendMeeting) );
			}));
		}
	}
	
	
	/// <summary>
	/// モンスターとの戦闘演出が終わった後
	/// </summary>
	private void _actionAfterBattle( QuestDetailManager.QuestDetailDelegate _del )
	{
		map_anim.Play( "MapCameraSlideIn" );
		roulette_anim.Play( "RouletteSlideIn" );
		ui_slide_anim.Play( "MapUISlideIn" );
		// The time scale returns to 1 before the stamina window so the window is not sped up.
		_stop_skip();
		black_board_anim.Play( "QuestBlackBoardOut" );
		SoundManager.instance.playSe( SoundManager.SeType.QUEST_ST_RECOVERY, false );
		
		// The title reports the stamina recovered from the enemy, and the subtitle shows the
		// before and after values.
		string title	= string.Format( TextManager.getText( "quest_enemy_title" ), _values.stamina.recovered );
		string sub		= string.Format( TextManager.getText( "quest_st_sub" ), _values.stamina.before, _values.stamina.after );
		detail_manager.setStaminaRecoveryWindow( title, sub, _del );
	}
	
	
	/// <summary>
	/// 友人と出会ったイベント
	/// </summary>
	private void _actionFriendMeeting()
	{
		friend_manager.gameObject.SetActive( true );
		friend_manager.setData( _values.helper.user, new QuestFriendWindowManager.QuestAnimDelegate(_endSubEffect) );
	}
	
	
	/// <summary>
	/// アイテムを取得した処理
	/// </summary>
	private void _actionGetItem()
	{
		_stop_skip();
		SoundManager.instance.playSe( SoundManager.SeType.MAP_CHEST, false );
		// Only the first treasure item is shown, so the list must hold at least one entry.
		detail_manager.setGetItemWindow( _values.treasure_items[0], new QuestDetailManager.QuestDetailDelegate(_endSubEffect) );
	}
	
	
	/// <summary>
	/// スタミナ回復した処理
	/// </summary>
	private void _actionStaminaRecover()
	{
		SoundManager.instance.playSe( SoundManager.SeType.QUEST_ST_RECOVERY, false );

		string title	= string.Format( TextManager.getText( "quest_st_title" ), _values.stamina.recovered );
		string sub		= string.Format( TextManager.getText( "quest_st_sub" ), _values.stamina.before, _values.stamina.after );
		detail_manager.setStaminaRecoveryWindow( title, sub, new QuestDetailManager.QuestDetailDelegate(_endSubEffect) );
	}


	/// <summary>
	/// BP回復した処理
	/// </summary>
	private void _actionBPRecover()
	{
		SoundManager.instance.playSe( SoundManager.SeType.QUEST_ST_RECOVERY, false );

		string title	= string.Format( TextManager.getText( "quest_bp_title" ), _values.battle_cost.recovered );
		string sub		= string.Format( TextManager.getText( "quest_bp_sub" ), _values.battle_cost.before, _values.battle_cost.after );
		detail_manager.setBpRecoveryWindow( title, sub, new QuestDetailManager.QuestDetailDelegate(_endSubEffect) );
	}
	
	
	/// <summary>
	/// お金を拾った処理
	/// </summary>
	private void _actionGetGold()
	{
		SoundManager.instance.playSe( SoundManager.SeType.QUEST_ST_RECOVERY, false );

		string title	= string.Format( TextManager.getText( "quest_gold_title" ), _values.gold.got );
		string sub		= string.Format( TextManager.getText( "quest_gold_sub" ), _values.gold.before, _values.gold.after );
		detail_manager.setMoneyWindow( title, sub, new QuestDetailManager.QuestDetailDelegate(_endSubEffect) );
	}
	
	
	/// <summary>
	/// 素材を拾った処理
	/// </summary>
	private IEnumerator _actionGetMaterial()
	{
		black_board_anim.Play( "QuestBlackBoardIn" );
		while( black_board_anim.isPlaying ){
			yield return 0;
		}
		
		yield return StartCoroutine( quest_manager.creater.playMaterialAnim() );
		yield return new WaitForSeconds( wait_for_material_anim );
		
		// find_material_position is 1-based, so position 3 selects stamp index 2.
		stamp_manager.getStampMaterial( _values.find_material_position - 1, _values.stamp_materials, new DefaultCallback( _finishedGetMaterial ) );
	}
	
	
	/// <summary>
	/// 素材アニメ終了後処理
	/// </summary>
	private void _finishedGetMaterial()
	{
		// A treasure item here means the stamps produced a weapon, so the composition presentation
		// plays; otherwise only the new material is announced.
		if( _values.treasure_items != null ){
			StartCoroutine( _completeMaterial() );
		}else{
			StartCoroutine( _addMaterial() );
		}
	}
	
	
	/// <summary>
	/// 素材の出現を通知
	/// </summary>
	private IEnumerator _addMaterial()
	{
		black_board_anim.Play( "QuestBlackBoardOut" );
		while( black_board_anim.isPlaying ){
			yield return 0;
		}
		
		// Counts stamps not yet owned: with 5 stamps of which 3 have own_count above 0, restNum is
		// 2.
		int restNum	= _values.stamp_materials.Length;
		foreach( NwSDataStampMaterial stamp in _values.stamp_materials ){
			if( stamp.own_count > 0 ){
				restNum--;
			}
		}
		
		NwSDataStampMaterial	material	= _values.stamp_materials[_values.find_material_position - 1];
		detail_manager.setGetMaterialWindow( material, restNum, new QuestDetailManager.QuestDetailDelegate(_endSubEffect) );
		SoundManager.instance.playSe( SoundManager.SeType.QUEST_ST_RECOVERY, false );
	}
	
	
	/// <summary>
	/// 武器を錬成完了した処理
	/// </summary>
	private IEnumerator _completeMaterial()
	{
		SoundManager.instance.playJingle( SoundManager.SeType.GS_TYPE_FANFARE_03 );
		complete_label_anim.Play();
		
		while( complete_label_anim.isPlaying ){
			yield return 0;
		}
		black_board_anim.Play( "QuestBlackBoardOut" );
		
		while( black_board_anim.isPlaying ){
			yield return 0;
		}
		
		// The scene is swapped behind the load effect, and the composition animation starts only
		// after the effect is released.
		LoadEffectManager.instance.create( delegate{
			CompositionAnimManager anim = Instantiate(composition_manager) as CompositionAnimManager;
			foreach( GameObject g in deactive_objects ){
				g.SetActive( false );
			}
			FooterManager.instance.hide();
			news_label.SetActive( false );
			
			LoadEffectManager.instance.release( delegate{
				anim.setCreateAnim( _values.treasure_items[0].item.weapon, _values.stamp_materials, new AnimCallBack(_finishedCompositionAnim) );
			});
		});
	}
	
	
	/// <summary>
	/// 武器を錬成した後の処理
	/// </summary>
	private void _finishedCompositionAnim()
	{
		LoadEffectManager.instance.create( delegate{
			foreach( GameObject g in deactive_objects ){
				g.SetActive( true );
			}
			NwQuestAction cmd = NetworkManager.instance.getNwQuestAction();
			// Relies on element 3 of deactive_objects carrying the HeaderManager, which is
			// refreshed with the quest action's viewer data.
			deactive_objects[3].GetComponent<HeaderManager>().updateData(cmd.getViewer());
			FooterManager.instance.show();
			news_label.SetActive( true );
			quest_manager.setBackGround();
			stamp_manager.setData( _values.stamp_materials, 1 );
			
			LoadEffectManager.instance.release( delegate{
				GetWeaponWindow window = Instantiate( get_weapon_window ) as GetWeaponWindow;
				// Closing the weapon window continues to the avatar check and then to the caller's
				// delegate.
				window.setDelegate( delegate { 
					window.windowClose();
					_endSubEffect();
				});
				
				SoundManager.instance.playSe( SoundManager.SeType.GAMESTART, false );
				window.setCompleteData( _values.treasure_items[0].item.weapon );
			});
		});
	}
	
	
	/// <summary>
	/// フィーバーアクション
	/// </summary>
	private void _actionFever()
	{
		LHDebug.Log( "ActionFever is not action!" );
	}
	
	
	/// <summary>
	/// エフェクト終了判定
	/// </summary>
	private void _endSubEffect()
	{
		// The finishing paths all run through here, so the caller's delegate runs after the avatar
		// window when avatars were obtained, or immediately otherwise.
		if (null != _values && null != _values.avatars && _values.avatars.Length > 0) {
			StartCoroutine( _actionGetAvatar() );
		} else {
			_delegate();
		}
	}
	
	
	private IEnumerator _actionGetAvatar()
	{
		// Waits wait_avatar_time seconds before showing the avatar window.
		yield return new WaitForSeconds( wait_avatar_time );
		
		CompositionAvaterResultWindow window = Instantiate( avatar_window ) as CompositionAvaterResultWindow;
		window.setDelegate( delegate{
			window.windowClose();
			_delegate();
		});
		window.setData( _values.avatars );
	}
	
	
	/// <summary>
	/// レイドボス接触イベント
	/// </summary>
	private void _actionRaidEnemy()
	{
		// Stored in NwEnemyConfig before the request; each retry sets it again from the quest
		// action.
		NwEnemyConfig.cur_enemy_id							= _quest_action.values.raid_enemy.id;
		NwRaidEnemyData cmd									= NetworkManager.instance.getNwRaidEnemyData();
		cmd.setHideIndicator();
		cmd.execCmd( NwEnemyConfig.cur_enemy_id );
		cmd.setCallBack(
			new CmdSuccessCallBack(() => {
				// On success the BGM fades over 0.5 seconds and the raid animation scene is loaded
				// additively.
				SoundManager.instance.fadeOutBgm(0.5f);
				SceneManager.instance.loadAsyncAdditive( "QuestRaidAnim", string.Empty, string.Empty );
			})
			,new CmdFailedCallBack( _raidBossDataFailed ));
	}
	
	private void _raidBossDataFailed( NetworkManager.NetworkError error )
	{
		// Timeout, no connection and failed receive each start the whole request again; other
		// errors are not handled here.
		switch( error ) {
		case NetworkManager.NetworkError.TIMEOUT:
		case NetworkManager.NetworkError.NO_CONNECT:
		case NetworkManager.NetworkError.FAILED_RECEIVE:
			_actionRaidEnemy();
			break;
		}
	}
	
	/// <summary>
	/// クエストボス接触イベント
	/// </summary>
	private void _actionQuestEnemyBattle()
	{
		NwQuestBossData cmd									= NetworkManager.instance.getNwQuestBossData();
		cmd.execCmd( NwQuestConfig.cur_quest_id );
		cmd.setCallBack(
			new CmdSuccessCallBack(() => {
				SoundManager.instance.playJingle(SoundManager.SeType.REC_ZANKOKU01);
				SceneManager.instance.loadAsyncAdditive( "QuestBossAnim", string.Empty, string.Empty );
			})
			,new CmdFailedCallBack( _questBossDataFailed ));
	}

	
	private void _questBossDataFailed( NetworkManager.NetworkError error )
	{
		switch( error ) {
		case NetworkManager.NetworkError.INCONSISTENT:
			NwQuestBossData.ErrorType type					=  NetworkManager.instance.getNwQuestBossData().getError();
			// For an inconsistency only NOT_FOUND is handled: closing the popup returns to the
			// area map.
			switch( type ) {
			case NwQuestBossData.ErrorType.NOT_FOUND:
				PopUpWindowManager.Instance.setCallback(delegate() {
					SceneManager.instance.startTopConnect("AreaMap", true);
				}, null);
				PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("error_quest_boss_not_found"), true, Vector2.zero, Vector2.zero);
				break;
			default:
				break;
			}
			break;
		// Network failures retry the quest boss request from the start.
		case NetworkManager.NetworkError.TIMEOUT:
		case NetworkManager.NetworkError.NO_CONNECT:
		case NetworkManager.NetworkError.FAILED_RECEIVE:
			_actionQuestEnemyBattle();
			break;
		}
	}
	
	protected void	_play_skip()
	{
		// Applies the skip speed to the whole game until _stop_skip sets the scale back to 1.
		Time.timeScale = time_scale_rate;
	}

	protected void _stop_skip()
	{
		_is_skip		= false;
		Time.timeScale	= 1f;
	}
}
