/*
 * Runs the tutorial flow from a JSON text asset. The first StartScene loads it into a scene list,
 * a message table keyed by id and a job selection list. It then uses the tutorialId stored in
 * PlayerPrefs to pick a scene, sets the static cursors cur_cmd_id and cur_msg_id, and asks
 * SceneManager to switch to that scene. Scenes call checkMsg with their own message id, which
 * opens a HelpMessage only when it matches cur_msg_id, and getMessage returns the lines for that
 * id. A negative tutorialId means the tutorial is finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

	public struct SceneData{ //textAssetのデータ貯めるの用
		public string scene_name;
		public int start_msg_id;
		public int start_cmd_id;

		public SceneData(string startName, int msgId,int cmdId){
			this.scene_name = startName;
			this.start_msg_id = msgId;
			this.start_cmd_id = cmdId;
		}
	}
	public struct JobSelect{ //textAssetのデータ貯めるの用
		public int id;
		public string name;
		public string description;
	}

	public HelpMessage message_prefab;

	// キー

	private static readonly string SELECT_JOB_ID  = "select_job_id";  // 職業のみ　選択職業の保存用
	private static readonly string TUTORIAL_ID_KEY  = "tutorial_id";  // チュートリアルIDの保存用

	// 現在選択している職業
	public static int select_job_id {
		get {
			// -1 until a job has been chosen; every set is saved at once.
			return PlayerPrefs.GetInt(GlobalConfig.PREFS_KEY + SELECT_JOB_ID,-1);
		} set {
			PlayerPrefs.SetInt(GlobalConfig.PREFS_KEY + SELECT_JOB_ID,value);
			PlayerPrefs.Save();
		}
	}

	// 現在チュートリアル中のID
	public static int tutorialId {
		get {
			return PlayerPrefs.GetInt(GlobalConfig.PREFS_KEY + TUTORIAL_ID_KEY,0);
		} set {
			PlayerPrefs.SetInt(GlobalConfig.PREFS_KEY + TUTORIAL_ID_KEY,value);
			PlayerPrefs.Save();
		}
	}

	// 現在のチュートリアルタイプ
	public static TutorialType curTutorialType {
		get {
			// Any negative id reports END; otherwise the stored int is cast directly to
			// TutorialType.
			return (tutorialId >= 0) ? (TutorialType)tutorialId : TutorialType.END;
		}
	}

	// チュートリアル終了
	public static bool isEnd(){
		return tutorialId < 0;
	}
	public static void reset(){
		// Restarts at SELECT_JOB, which also undoes the -1 written by end.
		tutorialId = (int)TutorialType.SELECT_JOB;
	}
	public static void end(){
		tutorialId = -1;
		// Also clears the GameController flag that _init sets.
		GameController.is_tutorial_flag = false;
	}


	private HelpMessage _message_prefab;

	private bool _is_init = false;



	private List<SceneData> _scene_datas;
	private Dictionary<int,string[]> _message_datas;

	public static int cur_msg_id{ get; set; }
	public static int cur_cmd_id{ get; set; }

	public static TutorialManager instance{ get; private set; }

	private List<JobSelect> _job_select_datas;

	public List<JobSelect> getJobSelectData{
		get{
			return _job_select_datas;
		}
	}


	// Use this for initialization
	public void Awake () {
		instance = this;
	}


	public void StartScene(TutorialType type = TutorialType.END, CmdSuccessCallBack cbSuccess = null){
		// Starting a scene after the tutorial has ended is reported as a critical client error,
		// and no scene loads.
		if(isEnd()) {
			AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_CLIENT_CRITICAL);
			return;
		}

		// If loading fails, _is_init stays false and the next call tries again.
		if(!this._is_init) {
			this._init();
		}

		// END as the argument keeps the stored id; any other type is saved first, so the position
		// persists across launches.
		if(type != TutorialType.END) {
			tutorialId = (int)type;
		}

		// tutorialId is used as a list index, so scene entries in the JSON must be ordered by
		// TutorialType value.
		SceneData scene_data = this._scene_datas[tutorialId];
		TutorialManager.cur_cmd_id = scene_data.start_cmd_id;
		SceneData scene_data2 = this._scene_datas[tutorialId];
		TutorialManager.cur_msg_id = scene_data2.start_msg_id;
		SceneManager.instance.startTopConnect(this._scene_datas[tutorialId].scene_name, true, cbSuccess);
	}

	// 初期化
	private void _init(){
		
		// ファイルからデータ取得
		Hashtable tutorial_data = this._getTutorialDataFromTextAsset();
		if( tutorial_data == null ) {
			return;
		}
		this._setData(tutorial_data);

		GameController.is_tutorial_flag = true;
		this._is_init = true;
	}

	// メッセージチェック
	public bool checkMsg(int msgId, float delay=0.0f, DefaultCallback del = null) {
		
		// A mismatched id returns false and opens nothing, so each scene can call this for every
		// message it might own.
		if( msgId != cur_msg_id ) {
			return false;
		}


		this._message_prefab = (GameObject.Instantiate(message_prefab)) as HelpMessage;
		this._message_prefab.openTutorial(delay,del);
		return true;
	}

	// 指定のメッセージの取得
	public string[] getMessage(){
		// Throws KeyNotFoundException when the message table has no entry for cur_msg_id.
		return this._message_datas[TutorialManager.cur_msg_id];
	}



	// 設定
	private void _setData(Hashtable data) {
		// Expects a top-level "tutorial" object that holds "scene", "message" and "JobSelect"
		// arrays.
		if(!data.ContainsKey ("tutorial")) {
			LHDebug.Log("tutorial data not found...");
			return;
		}
		
		Hashtable tutorial = data["tutorial"] as Hashtable;
		
		this._setSceneData(tutorial["scene"] as ArrayList);
		this._setMessageData(tutorial["message"] as ArrayList);
		this._setJobSelectData(tutorial["JobSelect"] as ArrayList);


	}
	// シーンデータの収納
	private void _setSceneData(ArrayList datas) {
		this._scene_datas = new List<SceneData> ();
		int max = datas.Count;
		for(int i=0; i<max; i++){
			Hashtable hashtable = datas[i] as Hashtable;
			
			// Fields go through ToString and int.Parse, so ids may be JSON numbers or numeric
			// strings.
			SceneData tmpData = new SceneData(hashtable["name"].ToString() , int.Parse(hashtable["startMessageId"].ToString()) , int.Parse(hashtable["startCmdId"].ToString()) );
			this._scene_datas.Add (tmpData);
		}
	}
	
	// メッセージの設定
	private void _setMessageData(ArrayList datas) {
		this._message_datas = new Dictionary<int, string[]>();
		int max = datas.Count;
		for(int i = 0; i < max; i++) {
			Hashtable hashtable = datas[i] as Hashtable;
			
			ArrayList mArray = hashtable["message"] as ArrayList;
			int mMax = mArray.Count;
			string[] item = new string[mMax];
			for(int j=0; j < mMax; j++) {
				item[j] = mArray[j].ToString();
			}
			// Dictionary.Add throws on a duplicate message id.
			this._message_datas.Add(int.Parse(hashtable["id"].ToString()), item);
		}
		
	}

	//職業選択
	private void _setJobSelectData(ArrayList datas) {
		this._job_select_datas = new List<JobSelect> ();

		foreach(Hashtable hashTable in datas) {
			JobSelect jobdata;
			jobdata = new JobSelect();
			jobdata.id = int.Parse(hashTable["id"].ToString());
			jobdata.name = hashTable["name"].ToString();
			jobdata.description = hashTable["description"].ToString();
			this._job_select_datas.Add(jobdata);
		}
	}

	private Hashtable _getTutorialDataFromTextAsset() {
		string file_name = "_Text/tutorial";
		// The path is relative to a Resources folder and has no file extension.
		TextAsset text_asset = Resources.Load (file_name, typeof(TextAsset)) as TextAsset;
		if( text_asset == null ) {
			LHDebug.Log( string.Format ("Not exist file: {0}",file_name));
			return null;
		}
		
		Hashtable data = null;
		try {
			// data stays null when the text is not valid JSON or its root is not an object.
			data = JSON.JsonDecode (text_asset.text) as Hashtable;
		} catch {
			LHDebug.Log( "Tutorial file not JsonData..." );
		}

		return data;
	}

}
