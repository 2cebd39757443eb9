/*
 * Runs the area map scene. Start waits for the game controller, picks a continent, and builds the
 * map texture, area tips, dotted roads, name labels and the avatar. Tapping an area tip dims the
 * map and centres the camera on it. Choosing a sub area fetches its quest list, and when flagged
 * shows its story first. From the list the player opens a quest detail or launches a quest.
 * _continent_list is shared by most methods, _cur_areas and _area_tips share one index, and
 * _target_position holds the camera scroll between drags. The back button steps from the list to
 * the map, then to the previous scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AreaMapManager : MonoBehaviour {

	public TouchManager touch_manager;
	public Transform area_camera_trans;
	public Camera area_camera;
	public LHSpriteManager area_map;
	public LHSimpleSprite sd_avatar;
	/// <summary>
	/// Local offset given to the avatar after _moveAvatar parents it to an area tip.
	/// </summary>
	public Vector3 sd_avatar_pos;
	public LHSimpleSprite map_filter;
	public LHSimpleSprite map_filter_board;
	public HeaderManager header;
	public LHCommonButton change_button;
	public AreaTip base_area;
	public LHSpriteManager black_board;
	public AreaStampManager stamp_manager;

	public GameObject list_objects;
	public SpriteText list_label;
	public LHScrollList scroll_list;
	public AreaItemManager list_item;
	
	/// <summary>
	/// Per-axis switches for camera scrolling; while one is false, drag and _moveAvatar leave that
	/// camera axis untouched.
	/// </summary>
	public bool is_width_scroll;
	public bool is_height_scroll;

	public GameObject weapon_window;

	public GameObject detail_objects;

	private GameObject[] roads;
	public Transform road_trans;
	/// <summary>
	/// Distance between road dots along a segment, and also the step that advances the wave phase
	/// in _setAreaRoad.
	/// </summary>
	public float road_space;
	/// <summary>
	/// Scales the wave phase, which is counted in degrees of travelled road, before the sine is
	/// taken.
	/// </summary>
	public float road_wave_rate;
	public float road_wave_height;

	public LHText area_label_text;
	private LHText[] _area_label_texts;

	public StoryMsg story_prefs;
	public GameObject btn_back;
	public LHButton btn_reread;
	
	private NwContinentList _cmd_continent_list;
	private NwDataContinentList _continent_list;

	private NwContinentQuest _cmd_continent_quest;
	private NwDataContinentQuest _continent_quest;

	private NwStoryData _cmd_story_data;

	private NwSDataArea[] _cur_areas;
	/// <summary>
	/// Holds the index into _area_tips and _cur_areas of the tapped main area, not an area id.
	/// </summary>
	private long _cur_main_area_id;
	/// <summary>
	/// Subtracted from the window height in _init so the footer's strip is not counted as
	/// scrollable map area.
	/// </summary>
	private float _footer_height = 40;
	private float _area_width;
	private float _area_height;
	/// <summary>
	/// Layer names for black_board: Area while the map is shown, Default under the quest list, Top
	/// under the quest detail.
	/// </summary>
	private string _default_layer_name = "Default";
	private string _area_layer_name = "Area";
	private string _top_layer_name = "Top";
	private AreaTip[] _area_tips;
	/// <summary>
	/// Current camera scroll position; drag works from it, and _updateCameraX/Y write the clamped
	/// result back here before moving the camera.
	/// </summary>
	private Vector3 _target_position;


	/// <summary>
	/// True while the quest list is open; cb_backAreaSelect uses it to choose between closing the
	/// list and leaving the scene.
	/// </summary>
	private bool _is_select_list;
	/// <summary>
	/// Sub area id from the last _selectSubArea call, reused by pushReread.
	/// </summary>
	private long _select_sub_id;

	/// <summary>
	/// Hides the list and detail panels before Start, so they appear only once cb_questLoadFinished
	/// or _pushDetail activates them.
	/// </summary>
	public void Awake(){
		list_objects.SetActive( false );
		detail_objects.SetActive( false );
	}
	
	// Use this for initialization
	public IEnumerator Start () {
		// Yields one frame at a time until the controller is ready, because every step below uses
		// its singletons.
		while( !GameController.is_ready ){
			yield return 0;
		}

		SoundManager.instance.playBgm( SoundManager.BgmType.AREA, true, 0.5f );
		BackGroundManager.instance.change( BackGroundManager.BgType.NONE, new Color() );
		FooterManager.instance.show();
		
		_cmd_continent_list = NetworkManager.instance.getNwContinentList();
		// When the cached command reports isInit, the scene restarts through the top connect flow
		// and exits without building the map.
		if( _cmd_continent_list.isInit() ){
			SceneManager.instance.startTopConnect("AreaMap", true, null, null, -1);
			yield break;
		}

		
		if( NwQuestConfig.is_area_select ){
			// The flag is consumed here, so later entries fall back to the default continent
			// unless something sets it again.
			NwQuestConfig.is_area_select = false;
			searchSelected();
		}else{
			searchDefault();
		}

		// Routes the back button to cb_backAreaSelect for the rest of the scene.
		GameController.instance.setBackBtnDel( cb_backAreaSelect );

		_init();
	}

	private void searchDefault(){
		_continent_list = NetworkManager.instance.getNwContinentList().getData();
		// Lets the data pick its default continent, then stores that id in UserData so a later
		// area-select entry can find it again.
		_continent_list.searchDefault();
		UserData.cur_continent_id = _continent_list.cur_continent.id;		
	}

	private void searchSelected(){
		_continent_list = NetworkManager.instance.getNwContinentList().getData();
		_continent_list.searchData( UserData.cur_continent_id );

		// If the stored id is not found, the default continent is used instead; if there is none
		// either, a popup sends the player to MyPage.
		if( _continent_list.cur_continent == null ){
			_continent_list.searchDefault();

			if( _continent_list.cur_continent != null ){
				UserData.cur_continent_id = _continent_list.cur_continent.id;		
			}else{
				PopUpWindowManager.Instance.singleButtonPopup( "Not found quest..." );
				PopUpWindowManager.Instance.setCallback( () => {
					SceneManager.instance.startTopConnect("MyPage", true, null, null, -1);
				});
			}
		}
	}

	private void _init(){
		// HeaderSet
		_cmd_continent_list = NetworkManager.instance.getNwContinentList();
		header.setData( _cmd_continent_list.getViewer() );
		
		// CameraSet
		UIManager.instance.AddCamera( area_camera, area_camera.cullingMask , area_camera.farClipPlane , UIManager.instance.uiCameras.Length );
		
		_area_width = GlobalConfig.WINDOW_SIZE_WIDTH;
		// The map viewport is the window minus the footer; for example, a 960-high window leaves
		// 920.
		_area_height = GlobalConfig.WINDOW_SIZE_HEIGHT - _footer_height;
		
		_setContinentData();
	}
	
	/// <summary>
	/// Builds the whole continent view, and is called again by cb_pushChangeContinent after
	/// _releaseAreas has cleared the old tips.
	/// </summary>
	protected void _setContinentData(){
		_setContinents();
		_setAreas();
		
		_setAvatar();

		if( _continent_list.events == null ){
			// With no event continents there is nothing to switch to, so the change button is
			// hidden.
			change_button.setActive( false );
		}

		LoadEffectManager.instance.release( () => {
			FirstMessageManager.instance.firstMsgOpen( FirstMessageManager.Mode.AREA_TOP );
		});
	}
	
	private void _setContinents(){
		Texture2D tex = LoadTextureManager.getTexture( TextureType.CONTINENT , _continent_list.cur_continent.id );
		
		area_map.SetTexture( tex );
		area_map.renderer.enabled = true;
		// Filter and board are sized to the map texture so the dimming covers the whole continent;
		// the filter stays hidden until a main area is tapped.
		map_filter.SetSize( tex.width , tex.height );
		map_filter_board.SetSize( tex.width , tex.height );
		map_filter.gameObject.SetActive( false );
		
		// The button is labelled with the kind of continent it switches to, the opposite of the
		// one shown.
		if( _continent_list.is_default ){
			change_button.setTextValue( TextManager.getText( "area_button_go_special" ) );
		}else{
			change_button.setTextValue( TextManager.getText( "area_button_go_default" ) );
		}
	}
	
	private void _setAreas(){
		_cur_areas = _continent_list.cur_continent.areas;
		_area_tips = new AreaTip[ _cur_areas.Length ];
		
		for( int i=0;i<_cur_areas.Length;i++ ){
			// One tip per area, in the same order as _cur_areas; the tip gets index i back so its
			// callbacks can find it.
			_area_tips[i] = Instantiate( base_area ) as AreaTip;
			_area_tips[i].transform.parent = area_map.transform;
			// Area y is negated, so larger data y sits lower on the map. The z values place tips
			// at -5, labels at -4 and roads at -2.
			_area_tips[i].transform.localPosition = new Vector3( _cur_areas[i].x , -_cur_areas[i].y , -5 );
			
			_area_tips[i].setData( _cur_areas[i] , i , _selectMainArea , _selectSubArea , cb_mapFilter );
		}

		_setAreaRoad();		
		_setAreaNameLabel( _cur_areas );
	}

	private void _setAreaRoad(){
		// Old roads are destroyed first, because this also runs after a continent switch.
		if( roads != null && roads.Length > 0 ){
			foreach( GameObject item in roads ){
				Destroy( item );
			}
		}

		// Only default continents get roads; the event path returns after the old roads are
		// cleared.
		if( !_continent_list.is_default ){
			return;
		}

		// One road container per consecutive pair of tips; a continent with four areas gets three.
		roads = new GameObject[ _area_tips.Length - 1 ];
		// Wave phase carried across all segments, so the wave continues from one road to the next.
		float cur_height = 0;

		for( int i=0;i<_area_tips.Length-1;i++ ){
			roads[i] = new GameObject( string.Format( "Road_{0}" , i ) );

			Vector3 diff = _area_tips[i+1].transform.localPosition - _area_tips[i].transform.localPosition;
			float rote = Mathf.Atan2( diff.y , diff.x );


			roads[i].transform.parent = area_map.transform;
			roads[i].transform.localPosition = new Vector3( _area_tips[i].transform.localPosition.x , _area_tips[i].transform.localPosition.y , -2 );
			// The container sits on tip i and is rotated by atan2 toward tip i+1, so dots laid
			// along its local x follow the line between the two tips.
			roads[i].transform.localRotation = Quaternion.Euler( new Vector3( 0 , 0 , rote*180/Mathf.PI ) );

			float dist = Vector3.Distance( _area_tips[i].transform.localPosition , _area_tips[i+1].transform.localPosition );
			float cur_x = road_space ;

			// Dots start one road_space from tip i and stop before the distance is reached; with
			// road_space 10 and a distance of 35, dots land at x 10, 20 and 30.
			while( cur_x < dist ){
				Transform road_t = Instantiate( road_trans ) as Transform;
				road_t.parent = roads[i].transform;

				// The sine takes the phase in degrees times road_wave_rate. With rate 1 and height
				// 5, a phase of 0 gives y 0 and a phase of 90 gives y 5.
				float cur_y = Mathf.Sin( cur_height * Mathf.PI / 180 * road_wave_rate) * road_wave_height;
				road_t.localPosition = new Vector3( cur_x , cur_y , 0 );
				cur_x += road_space;
				cur_height += road_space;
			}
		}
	}

	private void _setAreaNameLabel( NwSDataArea[] areas ){
		if( _area_label_texts != null && _area_label_texts.Length > 0 ){
			foreach( LHText item in _area_label_texts ){
				// Slots stay null for areas skipped below, hence the null check.
				if( item != null){
					Destroy( item.gameObject );
				}
			}
		}

		_area_label_texts = new LHText[ areas.Length ];

		for( int i=0;i<areas.Length;i++ ){
			// A negative area_name_x means the area has no label, so its slot is left null.
			if( areas[i].area_name_x < 0 ){
				continue;
			}

			_area_label_texts[i] = Instantiate( area_label_text ) as LHText;
			_area_label_texts[i].transform.parent = area_map.transform;
			_area_label_texts[i].transform.localPosition = new Vector3( areas[i].area_name_x , -areas[i].area_name_y , -4 );
			
			_area_label_texts[i].setTextValue( areas[i].name );
		}
	}
	
	private void _setAvatar(){
		AssetBundleManager.instance.loadTexture( AssetType.JOB_AVATAR , _cmd_continent_list.getViewer().job_avatar_id , _cmd_continent_list.getViewer().job_avatar_image_version , gameObject , (Texture2D tex) => { 
			// The avatar texture arrives in a callback and is drawn at 35 percent of its size; for
			// example, 200x300 becomes 70x105.
			sd_avatar.SetTexture( tex , tex.width *0.35f , tex.height *0.35f  );
		});
		
		// The avatar is placed only when last_played_area_id matches an area of the current
		// continent; otherwise _moveAvatar is not called here.
		if( _continent_list.cur_continent.last_played_area_id >= 0 ){
			int index = -1;
			for( int i=0;i<_continent_list.cur_continent.areas.Length;i++ ){
				if( _continent_list.cur_continent.areas[i].id == _continent_list.cur_continent.last_played_area_id ){
					index = i;
					break;
				}
			}

			if( index >= 0 ){
				_moveAvatar( index );
			}
		}
	}
	
	private void _moveAvatar( int index ){
		// Parenting to the tip makes the avatar move with it, including the z change in
		// _selectMainArea.
		sd_avatar.transform.parent = _area_tips[ index ].transform;
		sd_avatar.transform.localPosition = sd_avatar_pos;
		sd_avatar.renderer.enabled = true;
		
		// Subtracting half the window puts the tip in the middle of the view before clamping. A
		// tip at x 800 in a 640-wide window gives camera x 480.
		_updateCameraX( _area_tips[ index ].transform.localPosition.x - GlobalConfig.WINDOW_SIZE_WIDTH*0.5f );
		_updateCameraY( _area_tips[ index ].transform.localPosition.y - GlobalConfig.WINDOW_SIZE_HEIGHT*0.5f );
	}
	
	private void _releaseAreas(){
		// The avatar is moved back onto the map first, because Unity destroys a tip's children
		// with the tip.
		sd_avatar.transform.parent = area_map.transform;
		
		for( int i=0,max=_area_tips.Length;i<max; i++ ){
			Destroy( _area_tips[i].gameObject );
		}
	}
	
	private void _selectMainArea( int index ){
		change_button.setActive( false );
		_cur_main_area_id = index;
		// Pulls the tapped tip forward to z -10 while the filter is shown; cb_mapFilter restores z
		// -5.
		_area_tips[ _cur_main_area_id ].transform.localPosition = new Vector3( _cur_areas[ _cur_main_area_id ].x , -_cur_areas[ _cur_main_area_id ].y , -10 );
		map_filter.gameObject.SetActive( true );
		_moveAvatar( index );
	}
	
	//マスク開放
	protected void cb_mapFilter(){
		
		_area_tips[ _cur_main_area_id ].transform.localPosition = new Vector3( _cur_areas[ _cur_main_area_id ].x , -_cur_areas[ _cur_main_area_id ].y , -5 );
		map_filter.gameObject.SetActive( false );
		_area_tips[ _cur_main_area_id ].releaseSubArea();

		if( _continent_list.events != null ){
			change_button.setActive( true );
		}
	}

	private void _selectSubArea( long subId , bool isStory ){
		// Touch stays off until cb_backAreaSelect runs init and re-enables it.
		touch_manager.setEnabled( false );
		
		_select_sub_id = subId;
		_cmd_continent_quest = NetworkManager.instance.getNwContinentQuest();
		_cmd_continent_quest.setCallBack( () => {
			// The reread button follows whether this sub area has a story.
			btn_reread.setActive( _cmd_continent_quest.getData().story_exist_flag );
			if( isStory == false ){
				cb_questLoadFinished();
			}else{
				_cmd_story_data = NetworkManager.instance.getNwStoryData();
				_cmd_story_data.setCallBack( () => {
					LoadEffectManager.instance.create( () => {
						createStoryMsg( subId );
					});
				} , ( NetworkManager.NetworkError err ) => {
					if(err == NetworkManager.NetworkError.INCONSISTENT){
						// The popup text key is built from the error name; an error named
						// FORBIDDEN gives "error_story_forbidden". OK retries the whole selection.
						string text = "error_story_" + _cmd_story_data.getError().ToString().ToLower();
						
						PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText(text) );
						PopUpWindowManager.Instance.setCallback( () => {
							_selectSubArea( subId, isStory );
						}, null );
					}
				});
				_cmd_story_data.execCmd( subId , false );
			}
		} , ( NetworkManager.NetworkError err ) => {
			// Only FORBIDDEN gets a popup here, and it reloads the AreaMap scene.
			if(err == NetworkManager.NetworkError.INCONSISTENT ){
				NwContinentQuest.ErrorType errorType = _cmd_continent_quest.getError();
				if( errorType == NwContinentQuest.ErrorType.FORBIDDEN ){
					PopUpWindowManager.Instance.setCallback( () => {
						SceneManager.instance.startTopConnect("AreaMap", true, null, null, -1);
					});
					PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("error_quest_sub_area_forbidden") );
				}
			}
		} );

		_cmd_continent_quest.execCmd( subId );
	}

	/// <summary>
	/// Reports the story as finished. On success it restores the UI that createStoryMsg hid, closes
	/// the story and opens the quest list. FORBIDDEN offers a retry of the same call.
	/// </summary>
	private void _startStoryEndConnect( long subId, StoryMsg obj ){
		NwStoryFinish cmd_end = NetworkManager.instance.getNwStoryFinish();
		cmd_end.setCallBack ( () => {
			LoadEffectManager.instance.create( () => {
				//再表示用処理
				area_camera.enabled = true ;
				header.gameObject.SetActive( true );
				change_button.gameObject.SetActive( true );
				btn_back.SetActive( true );
				sd_avatar.gameObject.SetActive( true );
				FooterManager.instance.show();
				obj.closeWindow();
				cb_questLoadFinished();

				LoadEffectManager.instance.release( null, 0.5f );
			});
		} , (NetworkManager.NetworkError err )=> {
			if(err == NetworkManager.NetworkError.INCONSISTENT){
				NwStoryFinish.ErrorType errorType = cmd_end.getError();
				if( errorType == NwStoryFinish.ErrorType.FORBIDDEN ){
					PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("error_story_forbidden") );
					PopUpWindowManager.Instance.setCallback( () => {
						_startStoryEndConnect( subId , obj );
					}, null );
				}
			}

		});
		
		cmd_end.execCmd( subId , false );		
	}	


	/// <summary>
	/// Toggles between the first event continent and the first default continent; a null first
	/// entry leaves everything unchanged.
	/// </summary>
	protected void cb_pushChangeContinent(){
		if( _continent_list.is_default ){
			if( _continent_list.events[0] == null ){ return; }
			_continent_list.cur_continent = _continent_list.events[0];
			_continent_list.is_default = false;
		}else{
			if( _continent_list.defaults[0] == null ){ return; }
			_continent_list.cur_continent = _continent_list.defaults[0];
			_continent_list.is_default = true;
		}
		// Camera goes back to the origin before the old tips are destroyed and the new continent
		// is built.
		area_camera_trans.localPosition = Vector3.zero;
		_releaseAreas();
		_setContinentData();
	}
	
	protected void cb_questLoadFinished(){
		// Moves black_board from the Area layer to Default while the list is shown.
		GlobalHelper.SetLayerRecursively( black_board.gameObject , _default_layer_name );

		_continent_quest = _cmd_continent_quest.getData();
		
		header.setData ( _cmd_continent_quest.getViewer() );
		
		list_objects.SetActive( true );
		_is_select_list = true;
		// The label text fills three placeholders: area name, area level and quest level.
		list_label.Text = string.Format( TextManager.getText( "area_sub_area_name" ) , _continent_quest.area_name , _continent_quest.area_level , _continent_quest.level );

		stamp_manager.setData ( _continent_quest );
		_setList();
		
		// Hides the avatar under the list; cb_backAreaSelect shows it again.
		sd_avatar.renderer.enabled = false;
		
		FirstMessageManager.instance.firstMsgOpen( FirstMessageManager.Mode.QUEST_LIST );
	}
	
	private void _setList(){
		// The list is cleared first, since each sub area selection rebuilds it.
		scroll_list.clearList();
		
		for( int i=0;i<_continent_quest.quests.Length;i++ ){
			AreaItemManager item = Instantiate( list_item ) as AreaItemManager;
			// Each item launches its quest with _pushQuest, or opens its detail with _pushDetail.
			item.setData( _continent_quest.quests[i] , _pushQuest , _pushDetail );
			scroll_list.addItem(item.item);
			
		}
	}
	protected void cb_backAreaSelect(){
		// Back works in two steps: with no list open it leaves the scene; with the list open it
		// returns to the map.
		if( !_is_select_list ){
			SceneManager.instance.loadPrevSceneAsync();
			return;
		}
		
		list_objects.SetActive( false );
		_is_select_list = false;
		touch_manager.init();
		touch_manager.setEnabled( true );
		GlobalHelper.SetLayerRecursively( black_board.gameObject , _area_layer_name );
		
		if( _continent_list.events != null ){
			change_button.setActive( true );
		}
		// Clears the filter and the tapped tip's sub areas, as a tap on the filter would.
		cb_mapFilter();
		sd_avatar.renderer.enabled = true;
		
	}
	
	private void _pushDetail( NwSDataContinentQuest quest ){
		// Top layer and a disabled scroll list keep the list inert while the detail panel is open.
		GlobalHelper.SetLayerRecursively( black_board.gameObject , _top_layer_name );
		
		scroll_list.is_enabled = false;
		
		detail_objects.SetActive( true );
		detail_objects.GetComponent<AreaDetailManager>().setData( quest , _pushQuest );
	}
	
	protected void cb_backQuestSelect(){
		GlobalHelper.SetLayerRecursively( black_board.gameObject , _default_layer_name );
		scroll_list.is_enabled = true;
		// The panel is deactivated only after its close animation ends, so the animation is seen.
		StartCoroutine( _closeDetailWindow() );
	}

	private IEnumerator _closeDetailWindow(){
		Animation detailAnim = detail_objects.GetComponent<Animation>();
		detailAnim.Play( "CloseWindow" );
		while( detailAnim.isPlaying ){
			yield return 0;
		}

		detail_objects.SetActive( false );
	}

	
	private void _pushQuest( NwSDataContinentQuest quest ){
		
		// The quest id is stored before either branch so the next scene can read it.
		NwQuestConfig.cur_quest_id = quest.id;
		// Quests without an emerged enemy fetch quest data and then load the Quest scene; the
		// others go to QuestBoss through the top connect flow.
		if( !quest.quest_enemy_emerged_flag ){
			NwQuestData cmd_quest_data = NetworkManager.instance.getNwQuestData();
			cmd_quest_data.setCallBack( () => { 
				UserData.is_from_areamap = true;
				LoadEffectManager.instance.create( () => {
					SceneManager.instance.load("Quest");
				});
			} , cb_questDataFailed );
			
			cmd_quest_data.execCmd(quest.id);
			
		}else{			
			SceneManager.instance.startTopConnect("QuestBoss" , true , null , cb_questBossDataFailed);
		}
	}
	/// <summary>
	/// Only FORBIDDEN gets a popup, which reloads AreaMap; other errors get no popup here.
	/// </summary>
	private void cb_questDataFailed( NetworkManager.NetworkError error ){
		if(error == NetworkManager.NetworkError.INCONSISTENT){
			NwQuestData.ErrorType err2 = NetworkManager.instance.getNwQuestData().getError();
			if(err2 == NwQuestData.ErrorType.FORBIDDEN ){
				PopUpWindowManager.Instance.setCallback( () => {
					SceneManager.instance.startTopConnect("AreaMap", true , null , null , -1);
				});
				PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("error_quest_forbidden") );
			}
		}		
	}
	
	/// <summary>
	/// Only NOT_FOUND gets a popup, which reloads AreaMap.
	/// </summary>
	private void cb_questBossDataFailed( NetworkManager.NetworkError error ){
		if(error == NetworkManager.NetworkError.INCONSISTENT){
			NwQuestBossData.ErrorType err2 = NetworkManager.instance.getNwQuestBossData().getError();
			
			if(err2 == NwQuestBossData.ErrorType.NOT_FOUND ){
				PopUpWindowManager.Instance.setCallback( () => {
					SceneManager.instance.startTopConnect("AreaMap", true , null , null , -1 );
				});
				PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("error_quest_boss_not_found") );
			}
		}
	}
	
	protected void drag(Vector2 dragDist){
		// The drag distance is subtracted from the stored target, so dragging right moves the
		// camera left.
		_updateCameraX( _target_position.x - dragDist.x );
		_updateCameraY( _target_position.y - dragDist.y );
	}
	
	private void _updateCameraX( float width ){
		if( is_width_scroll ){
			// Clamps to the range from 0 to map width minus viewport width; a 1280-wide map with a
			// 640 view allows 0 to 640.
			_target_position.x = Mathf.Clamp( width , 0 , area_map.width - _area_width );
			area_camera_trans.localPosition = _target_position;
		}
	}
	
	private void _updateCameraY( float height ){
		if( is_height_scroll ){
			// Same clamp vertically, using the footer-reduced viewport height.
			_target_position.y = Mathf.Clamp( height , 0 , area_map.height - _area_height );
			area_camera_trans.localPosition = _target_position;
		}
	}
	
	protected void OnDestroy (){
		// Removes the camera registered in _init if UIManager still lists it, then frees the
		// textures and stamp bundles loaded by this scene.
		int id = GlobalHelper.getUICameraIndex( area_camera );
		if( id >= 0 ){
			UIManager.instance.RemoveCamera( id );
		}
		LoadTextureManager.releaseTexture( TextureType.CONTINENT , -1 );
		LoadTextureManager.releaseTexture( TextureType.JOB_AVATAR , -1 );
		LoadTextureManager.releaseTexture( TextureType.SUB_AREA , -1 );
		
		AssetBundleManager.instance.clear( AssetType.QUEST_STAMP_MATERIAL );
		AssetBundleManager.instance.clear( AssetType.QUEST_STAMP_ICON );
	}
	
	
	private void showCompDetail(){
		GameObject win_obj = Instantiate( weapon_window ) as GameObject;
		GetWeaponWindow win = win_obj.GetComponent<GetWeaponWindow>();
		// Shows the first complete-treasure weapon; z -60 draws the window in front of the scene's
		// other panels.
		win.setCompleteData( _continent_quest.stamp_complete_treasure_items[0].weapon );
		win.setDelegate( () => {
			win.forceClose();
		});
		
		Vector3 pos = win.transform.localPosition;
		pos.z = -60;
		win.transform.localPosition = pos;
	}
	
	private void pushReread(){
		// Re-fetches the story for the sub area stored by _selectSubArea and replays it over the
		// hidden list.
		_cmd_story_data = NetworkManager.instance.getNwStoryData();
		_cmd_story_data.setCallBack(() => {
			LoadEffectManager.instance.create( () => {
				createRereadStoryMsg();
			});
		} , ( NetworkManager.NetworkError err ) => {
			if(err == NetworkManager.NetworkError.INCONSISTENT){
				
				NwContinentQuest.ErrorType errorType = _cmd_continent_quest.getError();
				
				if( errorType == NwContinentQuest.ErrorType.FORBIDDEN ){
					PopUpWindowManager.Instance.setCallback( () => {
						SceneManager.instance.startTopConnect("AreaMap", true, null, null, -1);
					});
					PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("error_quest_sub_area_forbidden") );
				}
			}
		});
		
		_cmd_story_data.execCmd( _select_sub_id , false );
	}

	/// <summary>
	/// Hides the map UI, sets the story's background and opens the story. Closing it reports the
	/// finish through _startStoryEndConnect.
	/// </summary>
	private void createStoryMsg( long subId ){
		area_camera.enabled = false ;
		header.gameObject.SetActive( false );
		change_button.gameObject.SetActive( false );
		btn_back.SetActive( false );
		sd_avatar.gameObject.SetActive( false );
		FooterManager.instance.hide();

		NwDataStoryData store_data = _cmd_story_data.getData();
		BackGroundManager.instance.setQuestBg( store_data.bg_id, store_data.bg_image_version  );

		StoryMsg storyMsg = Instantiate( story_prefs ) as StoryMsg;
		storyMsg.open( store_data , () => {
			_startStoryEndConnect( subId , storyMsg );
		});
	}

	/// <summary>
	/// Like createStoryMsg, but it also hides the list, and the close callback restores the list
	/// directly without reporting a finish.
	/// </summary>
	private void createRereadStoryMsg(){
		
		area_camera.enabled = false ;
		header.gameObject.SetActive( false );
		change_button.gameObject.SetActive( false );
		btn_back.SetActive( false );
		sd_avatar.gameObject.SetActive( false );
		list_objects.SetActive( false );
		GlobalHelper.SetLayerRecursively( black_board.gameObject , _area_layer_name );

		FooterManager.instance.hide();
		
		NwDataStoryData store_data = _cmd_story_data.getData();
		BackGroundManager.instance.setQuestBg( store_data.bg_id, store_data.bg_image_version  );
		
		StoryMsg storyMsg = Instantiate( story_prefs ) as StoryMsg;
		storyMsg.open( store_data , () => {
			
			LoadEffectManager.instance.create( () => {
				//再表示用処理
				area_camera.enabled = true ;
				header.gameObject.SetActive( true );
				change_button.gameObject.SetActive( true );
				btn_back.SetActive( true );
				sd_avatar.gameObject.SetActive( true );

				list_objects.SetActive( true );
				GlobalHelper.SetLayerRecursively( black_board.gameObject , _default_layer_name );
				

				FooterManager.instance.show();
				storyMsg.closeWindow();
				
				LoadEffectManager.instance.release();
			});
		});
	}
	
}
