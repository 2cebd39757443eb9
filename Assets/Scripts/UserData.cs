/*
 * Static store of player state. Plain static fields hold per-session flags and values that reset
 * on each launch. The properties read and write PlayerPrefs under GlobalConfig.PREFS_KEY plus a
 * per-item key, and each setter calls PlayerPrefs.Save, so every change is written at once.
 */
using UnityEngine;
using System;

// 全部クラス変数だけど使えば使うだけ無駄にメモリくうので
// クラス変数には基本的に取らない方がいい気がしてきた
public class UserData{

	public enum PayingType
	{
		NonPaying = 0,
		Paying    = 1
	}

	public static bool is_login_bonus;
	public static bool is_show_notice;

	/// <summary>
	/// 拠点シーンからクエストを初期化しないために使う
	/// </summary>
	public static bool is_from_areamap;

	public static string nickname = string.Empty;                   // プレイヤーニックネーム
	/// <summary>
	/// Stays -1 until assigned.
	/// </summary>
	public static long   cur_continent_id = -1;                     // 現在開放されている中で最大のコンチネントID

	/// 0未満なら取得失敗もしくは未取得
	public static int    rest_greet_count = -1;                     // 残り挨拶回数

	public static bool   do_back_quest;  //クエストに戻るかどうか

	public static bool is_from_raid_deck;
	public static bool is_from_boss_deck;
	public static bool is_from_pvp_deck;

	public static bool  is_greeting_flag;                         //ガチャ後のご挨拶フラグ

	public static int local_push_wait_time;

	#region PlayerPrefsKEY

	private static readonly string NAME_KEY = "user_name";
	private static readonly string PASS_KEY = "password";
	private static readonly string ID_KEY = "user_id";
	private static readonly string TOKEN_KEY = "token_sent";
	private static readonly string CONFIGURE_KEY = "configuration";
	private static readonly string TYPE_KEY = "user_type";
	private static readonly string INSTALL_KEY = "install_date";
	private static readonly string LOGINDATE_KEY = "login_date";
	private static readonly string BATTLENUM_KEY = "battle_num";
	private static readonly string GUILD_WEBVIEW_TUTORIAL_KEY = "guild_web_view_help";

	#endregion
	#region PlayerPrefsデータ
	public static string userName {
		get {
			return PlayerPrefs.GetString(GlobalConfig.PREFS_KEY + NAME_KEY,"");
		} set {
			PlayerPrefs.SetString(GlobalConfig.PREFS_KEY + NAME_KEY,value);
			PlayerPrefs.Save();
		}
	}
	public static string password {
		get {
			return PlayerPrefs.GetString(GlobalConfig.PREFS_KEY + PASS_KEY,"");
		} set {
			PlayerPrefs.SetString(GlobalConfig.PREFS_KEY + PASS_KEY,value);
			PlayerPrefs.Save();
		}
	}
	public static long userId {
		get {
			// PlayerPrefs has no long type, so the id is stored as a decimal string. The default
			// "0" reads as 0, and a non-numeric stored string makes long.Parse throw.
			return long.Parse(PlayerPrefs.GetString(GlobalConfig.PREFS_KEY + ID_KEY,"0"));
		}set {
			PlayerPrefs.SetString(GlobalConfig.PREFS_KEY + ID_KEY, value.ToString());
			PlayerPrefs.Save();
		}
	}
	public static bool isTokenSent{
		get {
			// Any nonzero stored int reads as true.
			return (PlayerPrefs.GetInt(GlobalConfig.PREFS_KEY + TOKEN_KEY,0) == 0) ? false: true;
		}set{
			PlayerPrefs.SetInt(GlobalConfig.PREFS_KEY + TOKEN_KEY, value ? 1:0);
			PlayerPrefs.Save();
		}
	}

	public static string configureId {
		get {
			// Reads "0.0.0" when nothing is stored.
			return PlayerPrefs.GetString(GlobalConfig.PREFS_KEY + CONFIGURE_KEY,"0.0.0");
		}set {
			PlayerPrefs.SetString(GlobalConfig.PREFS_KEY + CONFIGURE_KEY, value);
			PlayerPrefs.Save();
		}
	}

	public static PayingType payingType {
		get{
			// The stored int is cast straight to PayingType; a missing key gives NonPaying.
			return (PayingType)PlayerPrefs.GetInt(GlobalConfig.PREFS_KEY + TYPE_KEY,0);
		}set{
			PlayerPrefs.SetInt(GlobalConfig.PREFS_KEY + TYPE_KEY,(int)value);
			PlayerPrefs.Save();
		}
	}

	public static string installDate {
		get{
			// Empty means unset; TimeManager.saveInstallDate writes it only in that case, and
			// getInstallInterval parses it.
			return PlayerPrefs.GetString(GlobalConfig.PREFS_KEY + INSTALL_KEY,string.Empty);
		}
		set{
			PlayerPrefs.SetString(GlobalConfig.PREFS_KEY + INSTALL_KEY,value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Held in memory only, unlike the PlayerPrefs properties around it.
	/// </summary>
	public static DateTime interval_time;

	public static string loginDate {
		get{
			return PlayerPrefs.GetString(GlobalConfig.PREFS_KEY + LOGINDATE_KEY,string.Empty);
		}
		set{
			PlayerPrefs.SetString(GlobalConfig.PREFS_KEY + LOGINDATE_KEY,value);
			PlayerPrefs.Save();
		}
	}

	public static int battleNum {
		get{
			return PlayerPrefs.GetInt(GlobalConfig.PREFS_KEY + BATTLENUM_KEY,0);
		}
		set{
			PlayerPrefs.SetInt(GlobalConfig.PREFS_KEY + BATTLENUM_KEY,value);
			PlayerPrefs.Save ();
		}
	}

	public static bool guildWebViewHelp{
		get{
			// Only a stored 1 reads as true, whereas isTokenSent treats any nonzero value as true.
			return (PlayerPrefs.GetInt(GlobalConfig.PREFS_KEY + GUILD_WEBVIEW_TUTORIAL_KEY , 0) == 1) ? true : false;
		}
		set{
			PlayerPrefs.SetInt(GlobalConfig.PREFS_KEY + GUILD_WEBVIEW_TUTORIAL_KEY , (value) ? 1 : 0 );
			PlayerPrefs.Save ();
		}
	}
	#endregion
}
