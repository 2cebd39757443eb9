/*
 * Drives the PvP top screen. Once the game controller is ready, it reads the PvP data already held
 * by the network manager. It fills in the opponent's name, level, HP, rank badges, last-attack
 * gauge, avatar and weapon list, plus the player's deck and remaining battle count. _cur_cost, set
 * through setBattleCount, decides whether starting sends a PvP action or opens
 * PvPTopRecoveryManager instead; that recovery window calls setBattleCount back after a successful
 * item use. A successful PvP action wipes to the Raid scene, while a cost-shortage error offers
 * the recovery window through a popup.
 */
using UnityEngine;
using System.Collections;

public class PvPTopManager : MonoBehaviour 
{
	public RaidTopDeckManager			player_deck;
	public RaidTopEnemyDeckManager		enemy_deck;
	public LHText 						enemy_name_text;
	public LHText 						enemy_level_text;
	public LHText 						enemy_hp_text;
	public LHSimpleSprite				enemy_deck_rank;
	public LHSimpleSprite				enemy_spd_rank;
	public LHSimpleSprite				enemy_pvp_rank;
	public UIProgressBar 				hp_bar;
	public LHButton						btn_start;
	public GameObject					recovery_button;
	public GameObject					icon_left;
	public GameObject					icon_center;
	public GameObject					icon_right;
	public PvPTopRecoveryManager		recovery_manager;
	public Transform					spriteTransform;
	public Vector3						spriteDefaultPos;
	public LHSimpleSprite				sprite;
	public UIProgressBar				last_attack_bar;
	public LHText						last_attack_text;
	public GameObject					last_attack_icon;
	
	private NwRaidEnemyData 			_cmd_raid_enemy_data		= null;
	private NwRaidEnemyList 			_cmd_raid_enemy_list		= null;
	private NwDataPvPData				_pvp_data					= null;
	private NwPvPData					_cmd_pvp_data				= null;				
	private NwPvPList					_cmd_pvp_list				= null;	
	/// <summary>
	/// Latest battle count, from the server or from a recovery; pushStart only sends a battle
	/// request while it is above zero.
	/// </summary>
	private int							_cur_cost;
	/// <summary>
	/// Rank badges are drawn at half their texture size, e.g. a 64x32 badge shows at 32x16.
	/// </summary>
	private float						_enemy_pvp_rank_scale		= 0.5f;
	/// <summary>
	/// Scales both the avatar's anchor offset and its drawn size in setTexture.
	/// </summary>
	public float avatarScaleRate;

	
	private void Awake()
	{
		recovery_manager.gameObject.SetActive(false);
	}
	
	
	IEnumerator Start()
	{
		// Polls once per frame so no manager singleton is used before the game controller reports
		// ready.
		while( !GameController.is_ready ){
            yield return 0;
        }

		SoundManager.instance.playBgm( SoundManager.BgmType.Quest,true,-1.0f );
		BackGroundManager.instance.change( BackGroundManager.BgType.PVP ,default(Color),false);
		FooterManager.instance.show();
		_pvp_data = NetworkManager.instance.getNwPvPData().getData(); 

		// Without PvP data the screen keeps only its BGM, background and footer, and nothing else
		// is filled in.
		if (_pvp_data != null){
			_init();
		}
	}
	

	

	private void _init()
	{
		LoadEffectManager.instance.release();

				_setData();
	}




	/// <summary>
	/// 戻る
	/// </summary>
	private void pushBack()
	{
		// When the screen was opened from a web view, going back loads the return_url given in the
		// PvP data instead of the previous scene.
		if (NwEnemyConfig.from_webview){
			WebViewManager.instance.cur_url = _pvp_data.return_url;
			SceneManager.instance.startTopConnect("WebView", true);
		}else{
			SceneManager.instance.loadPrevSceneAsync();
		}
	}
	
	
	/// <summary>
	/// 再読み込み
	/// </summary>
	private void pushReload()
	{
		SceneManager.instance.startTopConnect("PvPTop", true);
	}
	
	
	/// <summary>
	/// データ登録
	/// </summary>
	private void _setData()
	{
		sprite.animation.Play();
		enemy_name_text.setTextValue( _pvp_data.nickname );
		enemy_level_text.Text = string.Format( TextManager.getText( "pvp_top_enemy_level" ), _pvp_data.level );
		// The HP text shows rest and max, and the bar below fills to their ratio, e.g. 30 of 120
		// gives 0.25.
		enemy_hp_text.Text = string.Format( TextManager.getText( "pvp_top_enemy_hp" ), _pvp_data.rest_life_point, _pvp_data.max_life_point );
		
		Texture2D tex   =  RankTextureManager.GetTextureSmall( _pvp_data.equipment_set_rank.ToString() );
		enemy_deck_rank.SetTexture(tex,tex.width*_enemy_pvp_rank_scale,tex.height*_enemy_pvp_rank_scale);
		
		tex   =  RankTextureManager.GetTextureSmall( _pvp_data.equipment_set_speed_rank.ToString() );
		enemy_spd_rank.SetTexture(tex,tex.width*_enemy_pvp_rank_scale,tex.height*_enemy_pvp_rank_scale);
		
		tex   =  RankTextureManager.GetTextureSmall( _pvp_data.pvp_rank.ToString() );
		enemy_pvp_rank.SetTexture(tex,tex.width*_enemy_pvp_rank_scale,tex.height*_enemy_pvp_rank_scale);
		
		//HP
		hp_bar.Value = (float)_pvp_data.rest_life_point / (float)_pvp_data.max_life_point;

		setLastAttackGauge(_pvp_data.user.last_attack.finisher_percentage);

		// The avatar arrives asynchronously, so setTexture may run after the rest of the screen is
		// filled in.
		AssetBundleManager.instance.loadTexture( AssetType.JobAvatar, _pvp_data.job_avater_id, _pvp_data.job_avatar_image_version, gameObject, 
		                                        new CallbackLoadAssetBundle(setTexture) );
		
		//敵の武器リスト
		enemy_deck.setData( _pvp_data.weapons );
		// _setBattleData fills the player's deck; after it, the battle count icons and recovery
		// button are set.
		_setBattleData();
		//バトル回数
		setBattleCount( _pvp_data.user.pvp_battle_cost );
	}
	
	
	private void setTexture( Texture2D tex2d )
	{
		// Shifts the sprite so the avatar's animation center lands at spriteDefaultPos: for a
		// 256x256 texture with center (100,140) the offset is (28,-12), and with y negated the
		// sprite moves by (28,12,0) times avatarScaleRate.
		Vector2 offset = new Vector2(
			tex2d.width * 0.5f - _pvp_data.animation.center_x, 
			(tex2d.height * 0.5f - _pvp_data.animation.center_y));
		spriteTransform.localPosition = spriteDefaultPos + new Vector3(offset.x,-offset.y,0) * avatarScaleRate;
		sprite.SetTexture(tex2d, tex2d.width * avatarScaleRate, tex2d.height * avatarScaleRate);
	}
	
	
	/// <summary>
	/// 武器データ設定
	/// </summary>
	private void _setBattleData()
	{
		//自分の武器データ
		player_deck.setData( _pvp_data.user.equipments );
	}
	
	
	/// <summary>
	/// ラストアタック
	/// </summary>
	private void setLastAttackGauge( float per )
	{
		// The bar fill comes from the stored finisher_percentage, e.g. 75 gives 0.75, while the
		// label uses the per argument truncated to an integer.
		float ratio							= _pvp_data.user.last_attack.finisher_percentage / 100f;
		string txt							= string.Format( TextManager.getText( "pvp_battle_percent" ), ((int)per).ToString() );
		
		last_attack_bar.Value				= ratio;
		last_attack_text.setTextValue( txt );
		// Below 100 the percent text shows; at 100 or more the icon replaces it.
		last_attack_text.gameObject.SetActive( per < 100 );
		last_attack_icon.SetActive( per >= 100 );
	}
	



	/// <summary>
	/// バトルカウント設定
	/// </summary>
	public void setBattleCount( int cost )
	{
		_cur_cost = cost;
		
		// Values 0 to 3 light that many icons from the left, e.g. 2 lights left and center; any
		// other value leaves the icons as they were.
		switch( _cur_cost ) 
		{
		case 0:
			icon_left.SetActive( false );
			icon_center.SetActive( false );
			icon_right.SetActive( false );
			break;
		case 1:
			icon_left.SetActive( true );
			icon_center.SetActive( false );
			icon_right.SetActive( false );
			break;
		case 2:
			icon_left.SetActive( true );
			icon_center.SetActive( true );
			icon_right.SetActive( false );
			break;
		case 3:
			icon_left.SetActive( true );
			icon_center.SetActive( true );
			icon_right.SetActive( true );
			break;
		default:
			break;
		}
		
		// The recovery button appears only when no battles remain.
		recovery_button.SetActive( _cur_cost == 0 );
	}	
	
	
	
	/// <summary>
	/// バトル開始
	/// </summary>
	private void pushStart()
	{
		// With no battles left the recovery window opens directly instead of contacting the
		// server.
		if ( _cur_cost > 0) {
			NwEnemyConfig.battle_mode = NwEnemyConfig.BattleMode.PVP;
			
			NwPvPAction cmd	= NetworkManager.instance.getNwPvPAction();
			cmd.setCallBack(
				new CmdSuccessCallBack(() => {
					// Loading the Raid scene, clearing the quest boss flag and clearing scene
					// bundles happen only once the wipe effect has started its callback.
					LoadEffectManager.instance.create(LoadEffectManager.EffectType.WIPE_SINGLE, () =>{
						SceneManager.instance.load( "Raid" );
						NwEnemyConfig.is_quest_boss = false;
						AssetBundleManager.instance.clear( AssetType.SCENE );
					});
				})
				,new CmdFailedCallBack((NetworkManager.NetworkError error) => {
					if(error == NetworkManager.NetworkError.INCONSISTENT) {
							// The popup text key is built from the error name, e.g. SHORTAGE_COST
							// gives "error_pvp_action_shortage_cost".
							string txt						=  "error_pvp_action_" + cmd.getError().ToString().ToLower();
							NwPvPAction.ErrorType type		= cmd.getError();
							switch( type )
							{
							case NwPvPAction.ErrorType.SHORTAGE_COST:
								// The callback is registered before the popup so that closing it
								// opens the recovery window with the user's battle cost items.
								PopUpWindowManager.Instance.setCallback( () => {
									recovery_manager.gameObject.SetActive( true );
									recovery_manager.setData( _pvp_data.user.battle_cost_items, this );
								} , null );
								
								PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( txt ), true, Vector2.zero, Vector2.zero );
								break;
							default:
								PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( txt ), true, Vector2.zero, Vector2.zero );
								break;
							}
					}}));
			// Sends the current PvP opponent id and the id of the deck selected in the player's
			// deck.
			cmd.execCmd( NwEnemyConfig.cur_pvp_id, player_deck.select_deck.id );
		}else{
			recovery_manager.gameObject.SetActive( true );
			recovery_manager.setData( _pvp_data.user.battle_cost_items, this );
		}
	}

	//----texture release
	void OnDestroy()
	{
		// Frees SYSTEM-type textures when this screen object is destroyed.
		LoadTextureManager.releaseTexture(TextureType.SYSTEM);
	}
}
