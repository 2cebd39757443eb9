/*
 * Keeps a single persistent root object that creates or reuses each resident manager as a child,
 * then sets is_ready one frame later. Static flags hold app-wide state, and is_button_active is
 * set back every frame in LateUpdate. reset clears the back-key delegate and unblocks the footer
 * before a scene change.
 */
using UnityEngine;
using System.Collections;

// ゲーム全体の管理
// Loginシーンに置かれ、常駐するマネージャーを一度だけ生成する
public class GameController : MonoBehaviour {

	public static GameController instance { get; private set; }

	public static bool is_ready = false;			// 常駐マネージャーの準備完了
	public static bool is_connect = true;			// 通信可能かどうか
	public static bool is_button_active = true;		// ボタン押下の受付（1フレームに1回）
	public static bool is_tutorial_flag = false;	// チュートリアル中かどうか

	private DefaultCallback _back_btn_del;			// 戻るキーのデリゲート

	public void Awake() {
		// 既に生成済みなら自分を破棄
		if (instance != null) {
			// A second copy, such as one from reloading the Login scene, removes itself before
			// making managers, so instance and the managers stay the first ones.
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		_createManagers();
	}

	public IEnumerator Start() {
		// 各マネージャーのAwakeが済んだ次のフレームで準備完了
		yield return null;
		is_ready = true;
	}

	/// <summary>
	/// Runs after every Update each frame, so a cleared flag stays cleared only for the rest of
	/// that frame.
	/// </summary>
	public void LateUpdate() {
		// ボタン押下はフレーム毎に受け付け直す
		is_button_active = true;
	}

	// シーン遷移前の初期化
	public void reset() {
		_back_btn_del = null;
		FooterManager.instance.unBlock();	// 演出中の遷移でもフッターのブロックを残さない
	}

	// 戻るキーのデリゲートをセット
	public void setBackBtnDel(DefaultCallback del) {
		_back_btn_del = del;
	}

	////////////////////////////////////////////////////////////

	// 常駐マネージャーの生成
	private void _createManagers() {
		// SoundManager comes first so its clip lists are filled right away; the rest follow in
		// list order, and managers added here run Awake as they are added.
		_setClips(_createManager<SoundManager>("SoundManager"));
		_createManager<UIManager>("UIManager");
		_createManager<NetworkManager>("NetworkManager");
		_createManager<SceneManager>("SceneManager");
		_createManager<TutorialManager>("TutorialManager");
		_createManager<AnimeManager>("AnimeManager");
		_createManager<PopUpWindowManager>("PopUpWindowManager");
		_createManager<LoadEffectManager>("LoadEffectManager");
		_createManager<BackGroundManager>("BackGroundManager");
		_createManager<FooterManager>("FooterManager");
		_createManager<DropAndBoxManager>("DropAndBoxManager");
		_createManager<TextFieldManager>("TextFieldManager");
		_createManager<AssetBundleManager>("AssetBundleManager");
		_createManager<IndicatorManager>("IndicatorManager");
		_createManager<AssertManager>("AssertManager");
		_createManager<RenderTextureManager>("RenderTextureManager");
		_createManager<WebviewWindowManager>("WebviewWindowManager");
		_createManager<FirstMessageManager>("FirstMessageManager");
		_createManager<WebViewManager>("WebViewManager");
		_createManager<NakamapManager>("NakamapManager");
	}

	// プレハブに置かれていた音源の代わりに空の音源を並べる
	private void _setClips(SoundManager sound) {
		// Only empty lists are filled, so clips set on a prefab are kept.
		if (sound.bgm_list.Length == 0) sound.bgm_list = _blankClips(typeof(SoundManager.BgmType));
		if (sound.se_list.Length == 0) sound.se_list = _blankClips(typeof(SoundManager.SeType));
		if (sound.voice_list.Length == 0) sound.voice_list = _blankClips(typeof(SoundManager.VoiceType));
	}

	private AudioClip[] _blankClips(System.Type enumType) {
		int max = 0;
		// Finds the largest enum value so each value can index the array; e.g. values 0, 1 and 5
		// give 6 clips. Negative values are ignored because max starts at 0.
		foreach (int value in System.Enum.GetValues(enumType)) {
			max = Mathf.Max(max, value);
		}
		AudioClip[] clips = new AudioClip[max + 1];
		for (int i = 0; i < clips.Length; i++) {
			clips[i] = new AudioClip();
		}
		return clips;
	}

	// 子オブジェクトにマネージャーを生成（プレハブに置かれていればそれを使う）
	private T _createManager<T>(string objName) where T : Component {
		// Searches only direct children by this name.
		Transform tran = transform.Find(objName);
		GameObject obj;
		if (tran != null) {
			obj = tran.gameObject;
		} else {
			obj = new GameObject(objName);
			obj.transform.parent = transform;
		}

		T comp = obj.GetComponent<T>();
		// A found object without the component gets one added.
		if (comp == null) {
			comp = obj.AddComponent<T>();
		}
		return comp;
	}
}
