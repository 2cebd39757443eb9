/*
 * Drives scene changes and a back-navigation history. startTopConnect maps a command name to a
 * scene, locks input and sends the request that scene needs; successTopConnect then either hands
 * control to the caller's callback or plays the load effect and calls loadAsync, while
 * errorTopConnect reports the error and unlocks input. The history is three parallel lists (scene
 * name, extra id, extension flag) that are always grown, shrunk and cleared together, so one index
 * addresses one entry in each. Going back reads the second-to-last entry and pops the last one
 * after the request succeeds.
 */
using UnityEngine;
using System.Collections;

///<summary>
/// シーン管理
/// </summary>
public class SceneManager : MonoBehaviour {

	/// <summary>
	/// Number of frames callDelegate polls for its callback object before giving up.
	/// </summary>
	private readonly int BREAK_THRESHOLD = 5;

	/// <summary>
	/// Maps a scene name to the AsyncData component created for it, so each scene reuses a single
	/// component on this object.
	/// </summary>
	private Hashtable _async_datas;

	private CmdSuccessCallBack _cb_connect_success;
	private CmdFailedCallBack _cb_connect_failed; 

	private bool _is_back_enabled;  // 戻るボタン処理

	private string _load_scene_name; // 次のシーン名
	private string _load_cmd_name;   // 次のコマンド名
	private string _default_scene_name = "MyPage";

	private System.Collections.Generic.List<string> _prev_scene_names = new System.Collections.Generic.List<string> ();
	private System.Collections.Generic.List<long> _prev_extra_ids = new System.Collections.Generic.List<long> ();
	private System.Collections.Generic.List<bool> _prev_extension_load = new System.Collections.Generic.List<bool> ();
	private string _cur_scene_name = string.Empty;
	/// <summary>
	/// -1 means no id; it is only kept when the change was back-enabled, and going back restores
	/// the id stored with the history entry.
	/// </summary>
	private long _cur_extra_id = -1L;

	/// <summary>
	/// Set for the span between startTopConnect and successTopConnect or errorTopConnect; while
	/// set, further startTopConnect calls are dropped.
	/// </summary>
	private bool _is_scene_change = false;

	private bool _is_extension_load = false;

	public static SceneManager instance {
		get;
		private set;
	}

	public bool isExtensionLoad {
		get {
			return _is_extension_load;
		}
	}

	private void Awake() {
		instance = this;
		_async_datas = new Hashtable ();
		_prev_scene_names.Clear ();
		_prev_extra_ids.Clear ();
		_prev_extension_load.Clear();
		// The history starts with the default scene so a back request from the first screen
		// returns to it.
		_prev_scene_names.Add (_default_scene_name);
		_prev_extra_ids.Add (-1L);
		_prev_extension_load.Add (false);
		_cur_scene_name = _default_scene_name;
	}

	public void startTopConnect(string sceneName, bool isBackEnabled = true, CmdSuccessCallBack cbSuccess = null, CmdFailedCallBack cbError = null, long extraId = -1, bool isExtensionLoad = false){

		//二重遷移するとゲームがおかしくなるので例外ではじく
		if (_is_scene_change) {
			return;
		}
		_is_scene_change = true;

		// Cleared first so a non-back change does not carry the previous screen's id into the
		// history.
		_cur_extra_id = -1L;

		UIManager.instance.LockInput ();

		_cb_connect_success = cbSuccess;
		_cb_connect_failed = cbError;
		_is_back_enabled = isBackEnabled;
		_load_cmd_name = sceneName;
		_is_extension_load = isExtensionLoad;

		if (_is_back_enabled) {
			LHDebug.Log ("<color=red>!! Back Back Back Back Back !!</color>");
			_cur_extra_id = extraId;
		}

		// These command names share a scene with a different name; _load_cmd_name keeps the
		// command, which is what the history later records.
		if (_load_cmd_name == "GuildInvite" || _load_cmd_name == "GuildJoin") {
			_load_scene_name = "Guild";
		}
		else if(_load_cmd_name == "QuestFooter")
		{
			_load_scene_name = "Quest";
		}
		else {
			_load_scene_name = _load_cmd_name;
		}

		switch (_load_scene_name) {
			case "MyPage":
				startLoginBonusConnect ();
				break;
			case "RaidList":
				startRaidListConnect ();
				break;
			case "QuestBoss":
				startQuestBossConnect ();
				break;
			case "Shop":
				startShopConnect ();
				break;
			case "Inventory":
				startInventoryConnect ();
				break;
			case "PackageSell":
				startPackageSellConnect ();
				break;
			case "Storage":
				startStorageConnect ();
				break;
			case "Present":
				startPresentConnect ();
				break;
			case "Award":
				startAwardConnect ();
				break;
			case "Job":
				startJobConnect ();
				break;
			case "Favorite":
				startFavoriteConnect ();
				break;
			case "AreaMap":
				startAreaMapConnect ();
				break;
			case "Deck":
				startDeckConnect ();
				break;
			case "Coin":
				startCoinConnect ();
				break;
			case "PvPTop":
				startPvPTopConnect ();
				break;
			case "PvPList":
				startPvPListConnect ();
				break;
			case "Option":
				startOptionConnect ();
				break;
			case "CompositionEnhancement":
				startCompositionEnhancementConnect ();
				break;
			case "CompositionEvolution":
				startCompositionEvolutionConnect ();
				break;
			case "RaidTop":
				startRaidTopConnect (extraId);
				break;
			case "StatusAlias":
				startStatusAliasConnect (extraId);
				break;
			case "Guild":
				startGuildConnect (extraId);
				break;
			case "Status":
				startStatusConnect (extraId);
				break;
			case "GuildInvite":
			case "GuildJoin":
				startGuildConnect (extraId);
				break;
			case "Quest":
				startQuestConnect (extraId);
				break;
			// Greeting loads the Status scene with a flag set beforehand, so the history records
			// it as Status.
			case "Greeting":
				UserData.is_greeting_flag = true;
				_load_scene_name = "Status";
				startStatusConnect (extraId);
				break;
			default:
				successTopConnect ();
				break;
		}
	}

	/// <summary>
	/// Releases the double-change guard from outside, for flows that finish without reaching
	/// success or error here.
	/// </summary>
	public void reset() {
		_is_scene_change = false;
	}

	public void load(string sceneName) {
		GameController.instance.reset ();
		// setPrevSceneName runs before setCurSceneName because it compares against the scene being
		// left.
		setPrevSceneName (sceneName);
		setCurSceneName (sceneName);
		Application.LoadLevel (sceneName);
	}

	public void loadAdditive(string sceneName, string cbObjName = "", string cbMethod = "") {
		Application.LoadLevelAdditive (sceneName);
		// The callback coroutine waits for end of frame and then polls by name, because the added
		// scene's objects may not exist right after LoadLevelAdditive returns.
		StartCoroutine (callDelegate (cbObjName, cbMethod));
	}

	public void loadAsync(string sceneName, string cbObjName = "", string cbMethod = "", bool isBackEnabled = true, bool isExtensionLoad = false) {
		// Stored because loadSceneAsync records history under the command name rather than the
		// scene name.
		_load_cmd_name = sceneName;
		loadSceneAsync (sceneName, cbObjName, cbMethod, false, isBackEnabled, isExtensionLoad);
	}

	public void loadAsyncAdditive(string sceneName, string cbObjName = "", string cbMethod = "") {
		loadSceneAsync (sceneName, cbObjName, cbMethod, true, true, false);
	}

	private void loadSceneAsync(string sceneName, string cbObjName, string cbMethod, bool isAdditive, bool isBackEnabled, bool isExtensionLoad) {

		GameController.instance.reset ();
		_is_extension_load = isExtensionLoad;

		if (isBackEnabled) {
			setPrevSceneName (_load_cmd_name);
		}
		else{
			// Non-back loads are back navigation, so the history is left alone and only the
			// analytics event is sent.
			trackEventUserPlayCycleBackKey (_load_cmd_name);
		}

		if (_load_cmd_name == "StatusAlias")
		{
			// StatusAlias is recorded in the history under its own name but loads the Status
			// scene.
			sceneName = "Status";	
		}
		//Additiveなら変えない
		if (!isAdditive) {
			setCurSceneName (sceneName);
		}

		AsyncData asyncData;
		if(_async_datas.ContainsKey(sceneName)){
			asyncData = _async_datas[sceneName] as AsyncData;
		}else{
			asyncData = this.gameObject.AddComponent<AsyncData>();
			_async_datas.Add(sceneName,asyncData);
		}

		// A cached AsyncData is re-initialised, so starting the same scene again before its
		// earlier load finishes reuses that component.
		asyncData.init (sceneName, cbObjName, cbMethod);
		StartCoroutine (asyncData.load (isAdditive));
	
	}

	public void exLoadFinish() {
		_is_extension_load = false;
	}

	public void setCurSceneName(string sceneName) {
		_cur_scene_name = sceneName;
		LHDebug.Log (string.Format ("ChangeScene: [{0}]", sceneName));
	}

	/// <summary>
	/// scene.は入ってこない。
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	public void setPrevSceneNamePublic(string sceneName) {
		setPrevSceneName (sceneName);
	}

	private void setPrevSceneName(string sceneName) {

		// A repeat of the current scene is not pushed, except Guild and Status, which can be shown
		// again for a different id.
		if (_cur_scene_name == sceneName) {

			switch (sceneName) {
				case "Guild":
				case "Status":
					break;
				default:
					return;
			}
		}
		
		switch (_cur_scene_name) {
			// Leaving Gacha or Raid empties the history and records nothing, so a later back
			// request falls back to the default scene.
			case "Gacha":
			case "Raid" :
				_prev_scene_names.Clear();
				_prev_extra_ids.Clear();
				_prev_extension_load.Clear();
				break;
			default :
				
				//登録されているシーン名ならリセットし直す
				if(_default_scene_name == sceneName) {
					_prev_scene_names.Clear();
					_prev_extra_ids.Clear();
					_prev_extension_load.Clear();
				}
				
				_prev_scene_names.Add (sceneName);
				_prev_extra_ids.Add(_cur_extra_id);
				_prev_extension_load.Add(_is_extension_load);
				
				break;
		}
		
		showPrevSceneName (sceneName);
	}

	public IEnumerator callDelegate(string cbObjName, string cbMethod) {

		// Waits a frame even when no callback is named.
		yield return new WaitForEndOfFrame();

		if (string.IsNullOrEmpty (cbObjName) ) {
			yield break;
		}

		GameObject cbObj = null;
		int break_frame = 0;

		// Polls once per frame for up to 5 frames; if the object never appears, the message is
		// silently not sent.
		while(cbObj == null && break_frame < BREAK_THRESHOLD){
			cbObj = GameObject.Find(cbObjName);
			break_frame++; 
			yield return new WaitForEndOfFrame();
		}

		if (cbObj != null) {
			// SendMessageUpwards also reaches components on the object's parents.
			cbObj.SendMessageUpwards (cbMethod);
		}
	}

	public void loadPrevSceneAsync() {
		// This getPrevSceneName call also sets _cur_extra_id and _is_extension_load from the
		// history, which the next two lines read, so it is not just logging.
		LHDebug.Log ("Prev_Cmd_Name : " + getPrevSceneName());

		long extraId = _cur_extra_id;
		bool isExtensionLoad = _is_extension_load;
		// Passing isBackEnabled false makes successTopConnect pop the last entry: with history
		// [MyPage, A, B], this loads A and leaves [MyPage, A].
		startTopConnect (getPrevSceneName(), false, null, null, extraId, isExtensionLoad);
	}

	private string getPrevSceneName() {
		int num_scene_names = _prev_scene_names.Count;
		int num_extra_ids = _prev_extra_ids.Count;
		int num_extension_load = _prev_extension_load.Count;
		string scene = _default_scene_name;
		long extra_id = -1L;
		bool is_extension = false;

		// With one entry or none there is nothing to go back to, so it returns the default scene
		// with id -1 and no extension load.
		if (num_scene_names > 1) {
			scene = _prev_scene_names [num_scene_names - 2];
			extra_id = _prev_extra_ids [num_extra_ids - 2];
			is_extension = _prev_extension_load [num_extension_load - 2];
		}

		_cur_extra_id = extra_id;
		_is_extension_load = is_extension;

		return scene;
	}

	private void showPrevSceneName(string sceneName) {

		string pathStr = string.Empty;

		foreach (string path in _prev_scene_names) {
			pathStr += path + "->";
		}

		LHDebug.Log (pathStr);

		trackEventUserPlayCycle (sceneName);
	}

	private void trackEventUserPlayCycle (string sceneName)
	{
		string eventType = TextManager.getText("fiverock_user_play_cycle");
		string extraData1 = "遷移元シーン名";
		string extraData2 = "遷移元シーン名";
		string extraData3 = "遷移先シーン名";
		
		// With fewer than two entries the source is the level currently loaded; otherwise the last
		// two history entries are source and destination.
		if (_prev_scene_names.Count < 1) {
			extraData1 = extraData2 = Application.loadedLevelName;
			extraData3 = sceneName;
		} else if (_prev_scene_names.Count < 2) {
			extraData1 = extraData2 = Application.loadedLevelName;
			extraData3 = sceneName;
		} else {
			extraData1 = extraData2 = _prev_scene_names[_prev_scene_names.Count-2];
			extraData3 = _prev_scene_names[_prev_scene_names.Count-1];
		}
		
		LHDebug.Log(string.Format("<color=red>{0} -> {1}</color>", extraData2, extraData3));

		KPIManager.trackEvent (eventType, extraData1, extraData2, extraData3);
	}

	private void trackEventUserPlayCycleBackKey (string sceneName)
	{
		string eventType = TextManager.getText("fiverock_user_play_cycle");
		string extraData1 = "遷移元シーン名";
		string extraData2 = "遷移元シーン名";
		string extraData3 = "遷移先シーン名";

		extraData1 = extraData2 = Application.loadedLevelName;
		extraData3 = sceneName;

		LHDebug.Log(string.Format("<color=red>{0} -> {1}</color>", extraData2, extraData3));
		
		KPIManager.trackEvent (eventType, extraData1, extraData2, extraData3);
	}

	private void popPrevSceneName() {
		int num_scene_names = _prev_scene_names.Count;
		int num_extra_ids = _prev_extra_ids.Count;
		int num_extension_load = _prev_extension_load.Count;

		// Guarded because Gacha or Raid may have left the lists empty.
		if (num_scene_names > 0) {
			_prev_scene_names.RemoveAt (num_scene_names - 1);
			_prev_extra_ids.RemoveAt (num_extra_ids - 1);
			_prev_extension_load.RemoveAt (num_extension_load - 1);
		}
	}

	public void resetPrevScene()
	{
		_prev_scene_names.Clear ();
		_prev_extra_ids.Clear ();
		_prev_extension_load.Clear ();
	}

	private void startLoginBonusConnect() {
		// The first MyPage request of a run goes to Notice with no server call; the flag makes the
		// next one take the login bonus path.
		if (! UserData.is_show_notice) {
			_load_scene_name = "Notice";
			UserData.is_show_notice = true;
			successTopConnect ();
			return;
		}
		NwLoginBonusReceive cmd_login_bonus = NetworkManager.instance.getNwLoginBonusReceive ();
		cmd_login_bonus.setCallBack (() => {
			UserData.is_login_bonus = true;
			startMyPageConnect (false);
		}, 
		(NetworkManager.NetworkError err) => {
			// A bonus already received is not an error: it goes on to MyPage, checking for an
			// event page only on this path.
			if (err == NetworkManager.NetworkError.INCONSISTENT && cmd_login_bonus.getError () == NwLoginBonusReceive.ErrorType.ALREADY_RECEIVED) {
				startMyPageConnect (true);
			} else {
				errorTopConnect (err);
			}
		});
		cmd_login_bonus.execCmd ();
	}

	private void startMyPageConnect(bool isEventChk) {
		NwUserMypage cmd_mypage = NetworkManager.instance.getNwUserMypage ();
		cmd_mypage.setCallBack (() => {
			string url = cmd_mypage.getData().event_page_url;
			// When an event page URL is present, the target switches to the web view scene instead
			// of MyPage.
			if(isEventChk && url != null){
				WebViewManager.instance.cur_url = url;
				_load_scene_name = "WebViewFooter";
			}
			successTopConnect ();
		}, errorTopConnect);
		cmd_mypage.execCmd ();
	}

	private void startRaidTopConnect(long raidId) {
		if (_is_back_enabled) {
			NwWeaponConfig.cur_deck_index = -1;
		}

		// A negative id keeps the enemy id last stored in NwEnemyConfig.
		if (raidId >= 0L)
		{
			NwEnemyConfig.cur_enemy_id = raidId;
		}

		NwRaidEnemyData cmd = NetworkManager.instance.getNwRaidEnemyData ();
		cmd.setCallBack (successTopConnect, errorTopConnect);
		cmd.execCmd (NwEnemyConfig.cur_enemy_id);
	}

	private void startStatusConnect(long userId)
	{
		NwUserData cmd = NetworkManager.instance.getNwUserData ();
		cmd.setCallBack (successTopConnect, errorTopConnect);
		cmd.execCmd (userId);
	}

	private void startStatusAliasConnect(long aliasId)
	{
		NwAliasUserData cmd = NetworkManager.instance.getNwAliasUserData ();
		cmd.setCallBack (successTopConnect, errorTopConnect);
		cmd.execCmd (aliasId);
	}

	private void startShopConnect() {
		NwShopList cmd_shop_list = NetworkManager.instance.getNwShopList ();
		cmd_shop_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_shop_list.execCmd ();
	}

	
	private void startInventoryConnect() {
		NwWeaponList cmd_weapon_list = NetworkManager.instance.getNwWeaponList ();
		cmd_weapon_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_weapon_list.execCmd(100, -1);
	}

	private void startPackageSellConnect() {
		NwWeaponList cmd_weapon_list = NetworkManager.instance.getNwWeaponList ();
		cmd_weapon_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_weapon_list.execCmd(100, -1);
	}

	private void startStorageConnect() {
		NwStorageList cmd_storage_list = NetworkManager.instance.getNwStorageList ();
		cmd_storage_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_storage_list.execCmd (100, -1);
	}

	private void startPresentConnect() {
		NwPresentList cmd_present_list = NetworkManager.instance.getNwPresentList ();
		cmd_present_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_present_list.execCmd (-1L);
	}

	private void startAwardConnect() {
		NwAwardList cmd_award_list = NetworkManager.instance.getNwAwardList ();
		cmd_award_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_award_list.execCmd (UserData.userId, NwAwardConfig.AwardCategory.NEW);
	}
	
	private void startJobConnect() {
		NwJobList cmd_task_list = NetworkManager.instance.getNwJobList ();
		cmd_task_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_task_list.execCmd ();
	}

	private void startFavoriteConnect() {
		NwFavoritesList cmd_favo_list = NetworkManager.instance.getNwFavoritesList ();
		cmd_favo_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_favo_list.execCmd (UserData.userId);
	}

	private void startAreaMapConnect() {
		NwContinentList cmd_continent_list = NetworkManager.instance.getNwContinentList ();
		cmd_continent_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_continent_list.execCmd ();
	}

	private void startGuildConnect(long guildId) {
		NwGuildData cmd_guild_data = NetworkManager.instance.getNwGuildData ();
		cmd_guild_data.setCallBack (successTopConnect, (NetworkManager.NetworkError err) => {
			// A missing guild counts as success, so the Guild scene still loads.
			if(err == NetworkManager.NetworkError.INCONSISTENT && cmd_guild_data.getError() == NwGuildData.ErrorType.NOT_FOUND){
				successTopConnect();
			}else{
				errorTopConnect(err);
			}
		});
		cmd_guild_data.execCmd	(guildId);
	}

	private void startCompositionEnhancementConnect() 
	{

		NwWeaponList cmd_weapon_list = NetworkManager.instance.getNwWeaponList ();
		cmd_weapon_list.setCallBack (successTopConnect, (NetworkManager.NetworkError error) => 
			{
				errorTopConnect (error);
			});

		cmd_weapon_list.execCmd(100, -1);
	}

	private void startCompositionEvolutionConnect() 
	{

		NwWeaponList cmd_weapon_list = NetworkManager.instance.getNwWeaponList ();
		cmd_weapon_list.setCallBack (successTopConnect, (NetworkManager.NetworkError error) => 
		                             {
			errorTopConnect (error);
		});

		cmd_weapon_list.execCmd(100, -1);
	}


	private void startDeckConnect() {

		NwEquipmentDeckList cmd_deck_list = NetworkManager.instance.getNwEquipmentDeckList ();
		cmd_deck_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_deck_list.execCmd ();

	}

	private void startRaidListConnect() {

		NwRaidEnemyList cmd_raid_list = NetworkManager.instance.getNwRaidEnemyList ();
		cmd_raid_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_raid_list.execCmd (10, -1);
		
	}

	private void startQuestBossConnect() {

		if (_is_back_enabled) {
			NwWeaponConfig.cur_deck_index = -1;
		}

		NwQuestBossData cmd_quest_boss_data = NetworkManager.instance.getNwQuestBossData ();
		cmd_quest_boss_data.setCallBack (() => {
			// Set explicitly because this can be reached from the Quest flow, where the target was
			// Quest.
			_load_scene_name = "QuestBoss";
			successTopConnect ();
		}, (NetworkManager.NetworkError error) => {
			// An inconsistent response sends the player to AreaMap instead of reporting an error.
			if(error == NetworkManager.NetworkError.INCONSISTENT){
				_load_scene_name = "AreaMap";
				successTopConnect();
			}else{
				errorTopConnect(error);
			}
		});
		cmd_quest_boss_data.execCmd (NwQuestConfig.cur_quest_id);

	}

	private void startQuestConnect(long questId) 
	{

		// A negative id means no quest was given, so the unfinished quest is looked up instead.
		if (questId >= 0L) 
		{
			NwQuestConfig.cur_quest_id = questId;
			
			NwQuestData cmd_quest_data = NetworkManager.instance.getNwQuestData ();
			cmd_quest_data.setCallBack 
			(
				() =>{
					UserData.is_from_areamap = true;
					
					if (cmd_quest_data.getData ().quest_enemy_emerged_flag)
					{
						startQuestBossConnect ();
					}
					else
					{
						successTopConnect ();
					}
				},
				(NetworkManager.NetworkError error) =>
				{
					errorTopConnect (error);
				}
			);
			cmd_quest_data.execCmd (questId);
		} 
		else 
		{
			startQuestConnect();
		}
	}

	private void startQuestConnect() {
		
		NwQuestUnFinished cmd_unfinished = NetworkManager.instance.getNwQuestUnFinished ();
		cmd_unfinished.setCallBack (() => {
			NwQuestConfig.cur_quest_id = cmd_unfinished.getData().id;
			// A quest whose enemy has appeared goes to the boss scene, through the boss request.
			if (cmd_unfinished.getData().quest_enemy_emerged_flag == true) {
				startQuestBossConnect();
			}
			else {
				successTopConnect();
			}
		}, (NetworkManager.NetworkError error) => {
			// With no unfinished quest the target becomes AreaMap, which needs its own request.
			if(error == NetworkManager.NetworkError.INCONSISTENT){
				_load_scene_name = "AreaMap";
				startAreaMapConnect();
			}else{
				errorTopConnect(error);
			}
		});
		cmd_unfinished.execCmd ();
		
	}

	private void startPvPTopConnect() {

		NwPvPData cmd_pvp_data = NetworkManager.instance.getNwPvPData ();
		cmd_pvp_data.setCallBack (successTopConnect, errorTopConnect);
		cmd_pvp_data.execCmd (NwEnemyConfig.cur_pvp_id, NwEnemyConfig.from_status);

	}

	private void startPvPListConnect() {

		NwPvPList cmd_pvp_list = NetworkManager.instance.getNwPvPList ();
		cmd_pvp_list.setCallBack (successTopConnect, errorTopConnect);
		cmd_pvp_list.execCmd (10, -1);

	}

	private void startOptionConnect() {
		NwPushSettings cmd_push_settings = NetworkManager.instance.getNwPushSettings ();
		cmd_push_settings.setCallBack(successTopConnect, errorTopConnect);
		cmd_push_settings.execCmd (PushNotificationManager.isPushActive);
	}

	private void startCoinConnect() {

		LHDebug.Log ("start coin connect");
		// This path has no error branch; the change completes only when the purchase setup calls
		// back.
		Purchase.Instance.initialize (new DefaultCallback (() => {
			successTopConnect ();
		}));
	}

	private void successTopConnect() {
		// Cleared before the callback so the callback may start another scene change.
		_is_scene_change = false;

		// A caller's success callback replaces the whole load; no history entry is popped and
		// input is not unlocked here.
		if (_cb_connect_success != null) {
			_cb_connect_success ();
		} else {

			if (! _is_back_enabled) {
				popPrevSceneName ();
			}

			// The lambda reads the fields when the load effect calls it, not when it is created.
			LoadEffectManager.instance.create (() => {
				bool isBackEnabled = _is_back_enabled;
				bool isExtensionLoad = _is_extension_load;
				loadAsync (_load_scene_name, string.Empty, string.Empty, isBackEnabled, isExtensionLoad);
			});
		}

	}

	private void errorTopConnect(NetworkManager.NetworkError error) {
		// Clearing the guard and unlocking input lets the player retry after a failed request.
		_is_scene_change = false;

		if ( _cb_connect_failed != null ) {
			_cb_connect_failed ( error );
		}

		UIManager.instance.UnlockInput ();
	}
}
