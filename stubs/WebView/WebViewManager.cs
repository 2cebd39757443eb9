using System;
using System.Collections;
using UnityEngine;

// Stand-in for the in-app web view: nothing is drawn; the open URL is the text of the SpriteText on the child "view".
// The page's events arrive through pageEvent(json), e.g. {"type":"gacha_start","gachaId":1,"possible":true}: "type" is a
// DataType name (any case; missing or unknown = DEFAULT), the whole table goes to the callback. The default handler
// cb_default reads "scene" (scene to move to), "id" (its id), "pvpId" and "status" (a battle started from an event page).

public class WebViewManager : MonoBehaviour
{
	public enum DataType
	{
		DEFAULT,
		LOAD,
		GACHA_START,
		BUY_COIN,
	}

	public delegate void WebViewDelegate(Hashtable data);

	private static WebViewManager _instance;

	// made on first use unless GameController made it
	public static WebViewManager instance
	{
		get
		{
			if (_instance == null) {
				GameObject obj = new GameObject("WebViewManager");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<WebViewManager>();
			}
			return _instance;
		}
	}

	// the open URL (the one the WebView/WebViewFooter scenes open)
	public string cur_url;

	// kind of the last event
	public DataType type;

	// whether a view is open
	public bool is_active { get; private set; }

	private WebViewDelegate _delegate;
	private GameObject _view;
	private SpriteText _txt_url;
	private GameObject _alert;
	private SpriteText _txt_alert;
	private string _scene_name;

	public void Awake()
	{
		_instance = this;

		_view = new GameObject("view");
		_view.transform.parent = transform;
		_txt_url = _view.AddComponent<SpriteText>();
		_view.SetActive(false);

		_alert = new GameObject("alert");
		_alert.transform.parent = transform;
		_txt_alert = _alert.AddComponent<SpriteText>();
		_alert.SetActive(false);
	}

	public void Update()
	{
		string scene = Application.loadedLevelName;
		if (scene == _scene_name) {
			return;
		}
		_scene_name = scene;

		// a new scene closes the previous scene's view
		closeView(0);

		// the WebView/WebViewFooter scenes only open cur_url
		if ((scene == "WebView" || scene == "WebViewFooter") && !string.IsNullOrEmpty(cur_url)) {
			openUrl(cur_url, Vector2.zero, Vector2.zero, cb_default);
		}
	}

	// opens url (is_visible=false loads without showing; option is passed to the native view, unused here)
	public void openUrl(string url, Vector2 pos, Vector2 size, WebViewDelegate del = null, bool is_visible = true, bool option = false)
	{
		cur_url = url;
		_delegate = del;
		type = DataType.DEFAULT;
		is_active = true;
		_scene_name = Application.loadedLevelName;

		_txt_url.Text = url;
		_view.SetActive(is_visible);
		_alert.SetActive(false);
	}

	// an event sent by the page
	public void pageEvent(string json)
	{
		if (!is_active) {
			return;
		}
		Hashtable data = JSON.JsonDecode(json) as Hashtable;

		DataType t;
		type = (data.ContainsKey("type") && Enum.TryParse<DataType>(data["type"].ToString(), true, out t)) ? t : DataType.DEFAULT;

		if (_delegate != null) {
			_delegate(data);
		} else {
			cb_default(data);
		}
	}

	// default event handling: moves to the scene the page names
	public void cb_default(Hashtable data)
	{
		if (data == null) {
			return;
		}
		if (data.ContainsKey("pvpId")) {
			NwEnemyConfig.cur_pvp_id = long.Parse(data["pvpId"].ToString());
			NwEnemyConfig.from_status = data.ContainsKey("status") ? data["status"].ToString() : null;
			NwEnemyConfig.from_webview = true;
		}
		if (data.ContainsKey("scene")) {
			long id = data.ContainsKey("id") ? long.Parse(data["id"].ToString()) : -1L;
			SceneManager.instance.startTopConnect(data["scene"].ToString(), true, null, null, id);
		}
	}

	// hides without closing
	public void hide()
	{
		_view.SetActive(false);
		_alert.SetActive(false);
	}

	// closed by the close button (treated like the page's LOAD)
	public void setClose()
	{
		type = DataType.LOAD;
	}

	public void closeView(int index)
	{
		is_active = false;
		_delegate = null;
		_view.SetActive(false);
		_alert.SetActive(false);
	}

	// an alert on the page
	public void setAlert(string title, string message, string buttonText)
	{
		_txt_alert.Text = title + "\n" + message + "\n[" + buttonText + "]";
		_alert.SetActive(true);
	}
}
