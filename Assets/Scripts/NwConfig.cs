/*
 * Static connection settings shared by the command classes: fallback values for fields the server
 * omits, the server host read from an environment variable, OAuth client values and tokens, the
 * User-Agent text, and retry and wait limits.
 */
using UnityEngine;
using System;

/// <summary>
/// 通信の設定値
/// </summary>
public class NwConfig
{
	// サーバから値が来なかった時の値
	public const int PARAM_NONE_INT = -1;
	public const string PARAM_NONE_STR = "";
	public const bool PARAM_NONE_BOOL = false;

	// 接続先サーバ(host:port)を持つ環境設定の名前
	public static readonly string SERVER_SETTING_NAME = "GAME_SERVER";

	/// <summary>
	/// 接続先サーバ(host:port)
	/// </summary>
	public static string server_host
	{
		// Read on every access; an unset variable gives null, which string concatenation treats as
		// empty.
		get { return Environment.GetEnvironmentVariable(SERVER_SETTING_NAME); }
	}

	/// <summary>
	/// メンテナンス告知ページ
	/// </summary>
	public static string maintenance_url
	{
		get { return "https://" + server_host + "/maintenance/"; }
	}

	// デバッグ用: true なら Resources/DebugData のデータで通信を代用する
	public static bool use_local_data = false;

	// OAuth
	public static readonly string CLIENT_ID = "game_client";
	public static readonly string CLIENT_SECRET = "game_client_secret";

	/// <summary>
	/// Tokens start empty and the expiry starts at DateTime.MinValue until something assigns them.
	/// </summary>
	public static string access_token = string.Empty;
	public static string refresh_token = string.Empty;
	public static DateTime EXPIERD_TOKEN_TIME = DateTime.MinValue;

	/// <summary>
	/// User-Agent(アプリと設定データのバージョンをサーバに伝える)
	/// </summary>
	public static string user_agent
	{
		// A CLIENT_VERSION of "1.2" with configureId 5 gives "Game/1.2 Config/5".
		get { return string.Format("Game/{0} Config/{1}", GlobalConfig.CLIENT_VERSION, UserData.configureId); }
	}

	// 通信の再試行回数
	public static readonly int RETRY_COUNT = 3;
	// 応答待ちの秒数
	public static readonly float TIMEOUT_SECONDS = 30.0f;
	// 回線につながるまで待つ秒数
	public static readonly float WAIT_CONNECTING = 10.0f;
}
