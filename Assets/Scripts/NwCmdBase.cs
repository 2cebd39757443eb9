/*
 * Base for each server command: a subclass's execCmd calls init, adds parameters with the
 * set…Param helpers, then calls exec or execTutorial to register the command's type with
 * NetworkManager.instance. The method, OAuth use, path pattern and scheme come from
 * NetworkManager's entry for that type, and URL parameters fill the path. Other parameters go as a
 * query for GET and DELETE or as a form for POST and PUT. parse turns the status, authenticate
 * header and JSON body into a ParseError, storing the decoded table in _result and calling the
 * subclass's makeData or checkError; callDelegate then runs the matching callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 通信コマンドの基本クラス
/// NetworkManager が AddComponent して保持し、コマンド毎の execCmd() から init() → set…Param() → exec() で要求を積む
/// </summary>
public class NwCmdBase : MonoBehaviour
{
	/// <summary>
	/// 通信結果の解析エラー
	/// </summary>
	public enum ParseError
	{
		NO_ERROR,
		PARSE_ERROR,					// JSON として読めない
		INVALID_REQUEST,				// 不正なリクエスト
		INCONSISTENT,					// コマンド固有のエラー(getError() で種類を取得)
		MAINTENANCE,					// メンテナンス中
		UNSUPPORTED_APP_VERSION,		// アプリのバージョンが古い
		UNSUPPORTED_CONFIG_VERSION,		// 設定データのバージョンが古い
		SERVER_ERROR,					// サーバエラー
		OAUTH_INVALID_TOKEN,			// アクセストークンが無効
		OAUTH_EXPIRED,					// アクセストークンの期限切れ
		OAUTH_REFRESH_FAILED,			// アクセストークンの更新失敗
	}

	/// <summary>
	/// HTTP メソッド
	/// </summary>
	public enum RequestType
	{
		GET,
		POST,
		PUT,
		DELETE,
	}

	// 通信結果(JSON)
	protected Hashtable _result;

	private CmdSuccessCallBack _success_callback;
	private CmdFailedCallBack _failed_callback;

	// URL の {0},{1}… に入る値
	private List<string> _url_params = new List<string>();
	// クエリ／フォームのパラメータ
	private List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>();

	// true の間はまだ結果を受け取っていない
	private bool _is_init = true;
	/// <summary>
	/// Only setHideIndicator and resetHideIndicator change this; init and resetCmd leave it as it
	/// is.
	/// </summary>
	private bool _is_hide_indicator = false;
	/// <summary>
	/// Set by exec or execTutorial; isTutorial also requires GameController.is_tutorial_flag.
	/// </summary>
	private bool _is_tutorial = false;

	/// <summary>
	/// コマンドの初期化(パラメータを空にする)
	/// </summary>
	protected void init()
	{
		// Parameters accumulate across set…Param calls, so they are cleared before each new
		// request; _result and the callbacks are kept.
		_url_params.Clear();
		_params.Clear();
		_is_init = true;
		_is_tutorial = false;
	}

	/// <summary>
	/// 通信要求を積む
	/// </summary>
	protected void exec()
	{
		_is_tutorial = false;
		// Only the type is passed; the parameters stay on this instance for getRequestUrl and
		// getRequestForm to read.
		NetworkManager.instance.registCmd(GetType());
	}

	/// <summary>
	/// チュートリアル用データで通信要求を積む
	/// </summary>
	protected void execTutorial()
	{
		_is_tutorial = true;
		NetworkManager.instance.registCmd(GetType());
	}

	public bool isInit()
	{
		return _is_init;
	}

	/// <summary>
	/// 受け取った結果を破棄して初期状態に戻す
	/// </summary>
	public void resetCmd()
	{
		// Unlike init alone, this also drops the stored result and both callbacks.
		init();
		_result = null;
		resetCallBack();
	}

	#region パラメータ

	protected void setUrlParam(string value)
	{
		_url_params.Add(value);
	}

	protected void setStrParam(string key, string value)
	{
		_params.Add(new KeyValuePair<string, string>(key, value));
	}

	// 文字列は UTF-8 で送る
	protected void setUTF8Param(string key, string value)
	{
		// Adds the pair exactly as setStrParam does; no separate encoding step happens here.
		setStrParam(key, value);
	}

	protected void setIntParam(string key, int value)
	{
		setStrParam(key, value.ToString());
	}

	protected void setLongParam(string key, long value)
	{
		setStrParam(key, value.ToString());
	}

	protected void setBoolParam(string key, bool value)
	{
		// Booleans go as lowercase "true" or "false", not as bool.ToString's "True".
		setStrParam(key, value ? "true" : "false");
	}

	/// <summary>
	/// 配列を key[0], key[1]… で送る(isZeroStart が false なら key[1] から)
	/// </summary>
	protected void setArrayParam<T>(string key, T[] values, bool isZeroStart)
	{
		if (values == null)
		{
			return;
		}

		// With key "weapons", values {5, 7} and isZeroStart true, this adds weapons[0]=5 and
		// weapons[1]=7; with false it adds weapons[1]=5 and weapons[2]=7. A null or empty array
		// adds nothing.
		int start = isZeroStart ? 0 : 1;
		for (int i = 0; i < values.Length; i++)
		{
			setStrParam(string.Format("{0}[{1}]", key, i + start), values[i].ToString());
		}
	}

	/// <summary>
	/// 0 始まりの辞書を key[1], key[2]… の 1 始まりで送る
	/// </summary>
	protected void setZeroToOneStartDictionary(string key, Dictionary<int, long> values)
	{
		if (values == null)
		{
			return;
		}

		// Keys are sorted so parameters are added in ascending index order whatever the
		// dictionary's order; {2:30, 0:10} becomes key[1]=10 then key[3]=30.
		List<int> indexes = new List<int>(values.Keys);
		indexes.Sort();
		foreach (int index in indexes)
		{
			setStrParam(string.Format("{0}[{1}]", key, index + 1), values[index].ToString());
		}
	}

	#endregion

	#region 要求

	public string getRequestMethod()
	{
		return NetworkManager.instance.getData(GetType())._method;
	}

	public RequestType getRequestType()
	{
		// The method string must match a RequestType name exactly, including case, or Enum.Parse
		// throws.
		return (RequestType)Enum.Parse(typeof(RequestType), getRequestMethod());
	}

	public bool useOAuth()
	{
		return NetworkManager.instance.getData(GetType())._use_oauth;
	}

	/// <summary>
	/// プロトコル + サーバ + パス(+ GET/DELETE はクエリ)
	/// </summary>
	public string getRequestUrl()
	{
		NetworkManager.UrlData data = NetworkManager.instance.getData(GetType());
		// The pattern's {0}, {1}… are filled from setUrlParam values in call order; a pattern
		// ending in "/{0}" with the value "42" ends in "/42". Too few values make string.Format
		// throw.
		string url = data._protocol + NwConfig.server_host + string.Format(data._api, _url_params.ToArray());

		if (!isFormRequest() && _params.Count > 0)
		{
			// Appends with '&' when the pattern already holds a query, so count=100 after
			// "…/list?a=1" gives "…/list?a=1&count=100".
			url += (url.IndexOf('?') < 0) ? "?" : "&";
			url += makeQuery();
		}
		return url;
	}

	/// <summary>
	/// POST/PUT の送信フォーム(GET/DELETE は null)
	/// </summary>
	public WWWForm getRequestForm()
	{
		// GET and DELETE carry their parameters in the URL only, so no form is built for them.
		if (!isFormRequest())
		{
			return null;
		}

		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> param in _params)
		{
			form.AddField(param.Key, param.Value);
		}
		return form;
	}

	private bool isFormRequest()
	{
		RequestType type = getRequestType();
		return type == RequestType.POST || type == RequestType.PUT;
	}

	private string makeQuery()
	{
		StringBuilder query = new StringBuilder();
		foreach (KeyValuePair<string, string> param in _params)
		{
			if (query.Length > 0)
			{
				query.Append('&');
			}
			// Keys and values are percent-escaped, and a null value is sent as an empty string.
			query.Append(Uri.EscapeDataString(param.Key)).Append('=').Append(Uri.EscapeDataString(param.Value ?? string.Empty));
		}
		return query.ToString();
	}

	/// <summary>
	/// 通信開始(前回の結果を捨てる)
	/// </summary>
	public void startConnect()
	{
		// When called before parse, a reply that fails to decode leaves no earlier table behind.
		_result = null;
	}

	public bool isTutorial()
	{
		// True only when this request was queued by execTutorial and the game's tutorial flag is
		// also set.
		return _is_tutorial && GameController.is_tutorial_flag;
	}

	public bool isLocal()
	{
		return NwConfig.use_local_data;
	}

	#endregion

	#region 解析

	/// <summary>
	/// 通信結果を解析してデータを作る
	/// </summary>
	/// <param name="authenticate">WWW-Authenticate ヘッダ</param>
	/// <param name="body">本文(JSON)</param>
	/// <param name="status">HTTP ステータス</param>
	public ParseError parse(string authenticate, string body, int status)
	{
		// アクセストークンのエラーはヘッダで返る
		if (!string.IsNullOrEmpty(authenticate))
		{
			// The header is checked before the status and body, so a token error wins even over a
			// JSON error body; expired_token is tested before invalid_token.
			if (authenticate.Contains("error=\"expired_token\""))
			{
				return ParseError.OAUTH_EXPIRED;
			}
			if (authenticate.Contains("error=\"invalid_token\""))
			{
				return ParseError.OAUTH_INVALID_TOKEN;
			}
		}

		// 503 is tested before the general >= 500 case, so it reports maintenance rather than a
		// server error.
		if (status == 503)
		{
			return ParseError.MAINTENANCE;
		}
		if (status >= 500)
		{
			return ParseError.SERVER_ERROR;
		}

		// Anything that does not decode to a Hashtable gives PARSE_ERROR and leaves _result as it
		// was.
		Hashtable result = JSON.JsonDecode(body) as Hashtable;
		if (result == null)
		{
			return ParseError.PARSE_ERROR;
		}
		_result = result;

		// The "error" key is checked before the 4xx status, so a 400 reply carrying an error code
		// reaches checkError rather than INVALID_REQUEST.
		if (result.ContainsKey("error"))
		{
			switch (result["error"].ToString())
			{
				// These shared codes return without clearing _is_init, so isInit() stays true as
				// for other failures.
				case "maintenance":					return ParseError.MAINTENANCE;
				case "unsupported_app_version":		return ParseError.UNSUPPORTED_APP_VERSION;
				case "unsupported_config_version":	return ParseError.UNSUPPORTED_CONFIG_VERSION;
				case "server_error":				return ParseError.SERVER_ERROR;
			}

			// コマンド固有のエラー(結果は受け取っている)
			_is_init = false;
			// A 200 reply {"error":"not_have"} sets _is_init false and returns whatever the
			// subclass's checkError gives; the base version returns INVALID_REQUEST.
			return checkError(result);
		}

		if (status >= 400)
		{
			// A 4xx reply without an error key keeps its decoded _result, but makeData is not run.
			return ParseError.INVALID_REQUEST;
		}

		// makeData runs only here, for a decoded reply with status below 400 and no error key, and
		// reads from _result.
		makeData();
		_is_init = false;
		return ParseError.NO_ERROR;
	}

	/// <summary>
	/// エラー応答の判別(コマンド毎に上書き)
	/// </summary>
	protected virtual ParseError checkError(Hashtable result)
	{
		return ParseError.INVALID_REQUEST;
	}

	/// <summary>
	/// 結果からデータを作る(コマンド毎に上書き)
	/// </summary>
	protected virtual void makeData()
	{
	}

	#endregion

	#region コールバック

	public void setCallBack(CmdSuccessCallBack success, CmdFailedCallBack failed)
	{
		_success_callback = success;
		_failed_callback = failed;
	}

	public void resetCallBack()
	{
		_success_callback = null;
		_failed_callback = null;
	}

	public void callDelegate(NetworkManager.NetworkError error)
	{
		// Only one callback runs, and a null callback for the given case is skipped.
		if (error == NetworkManager.NetworkError.NO_ERROR)
		{
			if (_success_callback != null)
			{
				_success_callback();
			}
		}
		else if (_failed_callback != null)
		{
			_failed_callback(error);
		}
	}

	#endregion

	#region インジケータ

	public void setHideIndicator()
	{
		_is_hide_indicator = true;
	}

	public void resetHideIndicator()
	{
		_is_hide_indicator = false;
	}

	public bool isShowIndicator()
	{
		return !_is_hide_indicator;
	}

	#endregion
}
