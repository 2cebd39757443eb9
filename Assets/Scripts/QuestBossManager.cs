/*
 * Drives the quest boss screen before battle. Start waits for GameController, reads the boss data
 * already held by NetworkManager and, if present, sets the background and runs _init. _init fills
 * the sprite, decks, texts and HP bar before it releases the load effect. cb_pushBattle sends the
 * boss action with the quest id and the selected player deck. On success cb_BossActionFinished
 * moves to the Raid scene, while the two known errors send the player back to AreaMap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestBossManager : MonoBehaviour {
	
	public  Color           bg_win_color;

	public  LHSimpleSprite  enemy_sprite;

	public  RaidTopDeckManager     player_deck;
	public  RaidTopEnemyDeckManager enemy_deck;

	public  LHText          enemy_name_text;
	public  LHText          enemy_level_text;
	public  LHText          enemy_hp_text;

	private NwDataQuestBossData _boss_data;
	private NwQuestBossAction _cmd_boss_action;
	public GameObject        skill_label;
	public SpriteText        skill_text;

	private NwSDataEquipmentDeckList[] _equipments;

	public  UIProgressBar   hp_bar;

	public GameObject touch_hand;//チュートリアル用の指
	public Vector3 touch_hand_pos;//指の場所

	public GameObject      last_attack_gauge;
	public  UIProgressBar   last_attack_bar;
	public  LHText          last_attack_text;

	private int _raid_wait_anim_id;
	/// <summary>
	/// Adds one to _raid_wait_anim_id, so ids 0 to 2 give the clip names RaidWaitAnim_1 to
	/// RaidWaitAnim_3.
	/// </summary>
	private string _raid_wait_anim
	{
		get {
			return string.Format("RaidWaitAnim_{0}", (_raid_wait_anim_id+1));
		}
	}

	public IEnumerator Start() {
		while( !GameController.is_ready ){ yield return 0; }

		SoundManager.instance.playBgm( SoundManager.BgmType.Quest, true );

		FooterManager.instance.show();

		// レイドに登録された敵を取得する。 //
		_boss_data = NetworkManager.instance.getNwQuestBossData().getData();

		// Without boss data nothing is set up, and a network assert is raised instead.
		if( _boss_data != null ) {
			BackGroundManager.instance.setQuestBg( _boss_data.back_ground.id, _boss_data.back_ground.image_version );
			_init();
		} else {
			AssertManager.instance.setAssertType( 
				AssertManager.AssertType.NETWORK
			);
			yield break;
		}

	}

	private void _init() {
		// _setEnemySprite and _setDatas both read _boss_data, so _init must only run after Start
		// has checked that it is not null.
		_setEnemySprite();
		_setDeckData();
		_setDatas();
		_setGaugeBar();

		LoadEffectManager.instance.release();
		TutorialManager.instance.checkMsg(10, 0.5f, _setTouchHand);
		TutorialManager.instance.checkMsg(30, 0.5f, _setTouchHand);

		// 2重に登録しないように、 予め送信コマンドを解除しておく 
		NetworkManager.instance.getNwQuestData().resetCmd();
		NetworkManager.instance.getNwQuestUnFinished().resetCmd();
	}

	// 自分プレイヤーの装備武器データのセット
	private void _setDeckData() {
		_equipments = _boss_data.user.equipments;

		if( _equipments == null ) {
			AssertManager.instance.setAssertType(
				AssertManager.AssertType.NETWORK
			);
			return;
		}

	}

	// ゲージ更新
	private void _setGaugeBar() {
		// 今回のボスは、あまり気にしなくとも良い。
		float rate = (float)_boss_data.max_life_point / (float)_boss_data.max_life_point;
		hp_bar.Value = rate;
	}

	// 敵テキストデータのセット
	private void _setDatas() {
		enemy_name_text.setTextValue( _boss_data.name );
		enemy_level_text.setTextValue( string.Format(TextManager.getText("raid_top_enemy_level"), _boss_data.level ) );
		// HP is shown with the maximum on both sides of the format, matching the full bar.
		enemy_hp_text.setTextValue( string.Format(TextManager.getText("raid_top_enemy_hp"), _boss_data.max_life_point, _boss_data.max_life_point ) );

		// Random.value times 3, truncated, gives 0, 1 or 2 for values below 1, which picks one of
		// three idle clips.
		_raid_wait_anim_id = (int)(UnityEngine.Random.value * 3f);
		enemy_sprite.gameObject.GetComponent<Animation>().Play(_raid_wait_anim);

		// An empty skill comment hides the whole label; otherwise only the text is replaced and
		// the label keeps its current active state.
		if( string.IsNullOrEmpty( _boss_data.skill_comment ) ) {
			skill_label.SetActive(false);
		}else{
			skill_text.Text = _boss_data.skill_comment;
		}

		player_deck.setData( _boss_data.user.equipments );
		enemy_deck.setData( _boss_data.weapons );

		setLastAttackGauge();
	}

	// 敵初期配置
	private void _setEnemySprite() {
		// サーバで設定した、クエストボスのIDを登録
		AssetBundleManager.instance.loadTexture(
			AssetType.ENEMY,
			_boss_data.id,
			_boss_data.image_version,
			gameObject,
			( Texture2D tex ) => {
				// The loaded texture is drawn at the sprite's existing width and height, not at
				// the texture's own size.
				enemy_sprite.SetTexture( tex, enemy_sprite.width, enemy_sprite.height );
				return;
			}
		);
	}

	// 残像演出
	private void _appearEnemySpriteClone() {
		StartCoroutine( _cloneAnim() );
	}

	private IEnumerator _cloneAnim() {
		float cloneAnimTime = 0.4f;
		float cloneScale = 1.2f;

		LHSimpleSprite clone = Instantiate(enemy_sprite) as LHSimpleSprite;
		clone.transform.position = enemy_sprite.transform.position + new Vector3(0, 0, -1);

		// The clone sits one unit closer on z. Over 0.4 seconds it fades from half-grey to
		// transparent while it grows from zero to 1.2 times. Only the scale coroutine is awaited,
		// since both use the same duration, and then the clone is destroyed.
		StartCoroutine( AnimeManager.instance.ChangeColor( clone, cloneAnimTime, Color.white * 0.5f, new Color(1f, 1f, 1f, 0f), false ) );
		yield return StartCoroutine( AnimeManager.instance.ChangeScale( clone.transform, cloneAnimTime, Vector3.zero, Vector3.one * cloneScale ) );

		Destroy( clone.gameObject );
	}

	protected void cb_pushBattle( ) {
		NwEnemyConfig.battle_mode = NwEnemyConfig.BattleMode.MANUAL;

		_cmd_boss_action = NetworkManager.instance.getNwQuestBossAction();
		// Callbacks are set before execCmd so that the response reaches this screen. For
		// INCONSISTENT errors only NOT_FOUND and EQUIPMENT_NOT_FOUND show a popup; other errors
		// get no handling in this method.
		_cmd_boss_action.setCallBack(
			cb_BossActionFinished,
			( NetworkManager.NetworkError err ) => {
				if( err == NetworkManager.NetworkError.INCONSISTENT ) {
					switch( _cmd_boss_action.getError() ){
					case NwQuestBossAction.ErrorType.NOT_FOUND:
						// The popup callback is set before the popup is shown, so closing the
						// popup leads back to AreaMap.
						PopUpWindowManager.Instance.setCallback(
							delegate() {
								SceneManager.instance.startTopConnect("AreaMap", true);
							},
							null
						);
						PopUpWindowManager.Instance.singleButtonPopup( 
							TextManager.getText("error_quest_boss_not_found"),
							true
						);
						break;
					case NwQuestBossAction.ErrorType.EQUIPMENT_NOT_FOUND:
						PopUpWindowManager.Instance.setCallback(
							delegate() { 
								SceneManager.instance.startTopConnect("AreaMap", true);
							},
							null
						);
						PopUpWindowManager.Instance.singleButtonPopup( 
							TextManager.getText("error_quest_boss_equipment_not_found"),
							true
						);
						break;
					}
				}
			}
		);

		_cmd_boss_action.execCmd( 
			_boss_data.quest_id,
			player_deck.select_deck.id
		);
	}

	// 敵対戦リクエスト成功時処理
	protected void cb_BossActionFinished() {
		// The scene load, the flag and the enemy texture clear all run inside the load effect
		// callback, not immediately.
		LoadEffectManager.instance.create(
			LoadEffectManager.EffectType.FALD,
			delegate()
			{
				// レイド上で必要であるため、データはフラグ化
				SceneManager.instance.load("Raid");
				NwEnemyConfig.is_quest_boss = true;

				AssetBundleManager.instance.clear( AssetType.ENEMY );
			},
			0.5f
		);

	}

	private void _setTouchHand(){
		GameObject hand = Instantiate(touch_hand) as GameObject;
		hand.transform.position = touch_hand_pos;
	}

	// 遷移キャンセル、 戻り遷移.
	protected void cb_pushEscape() {
		SceneManager.instance.startTopConnect("AreaMap", true);
	}


	public void OnDestroy() {
		// Weapon textures are cleared when this screen is destroyed; enemy textures are cleared in
		// cb_BossActionFinished instead.
		AssetBundleManager.instance.clear(AssetType.WEAPON);
	}

	private void setLastAttackGauge(){
		last_attack_gauge.SetActive(false);
	}
}
