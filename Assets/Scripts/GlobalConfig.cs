// ゲーム全体の設定値
public class GlobalConfig {
	public static readonly string CLIENT_VERSION = "1.0.0";					// クライアントのバージョン
	public static readonly string PREFS_KEY = "jp_selririx_battleangel_";	// PlayerPrefsのキーの接頭辞

	// 画面サイズ（UI座標）
	public static readonly float WINDOW_SIZE_WIDTH = 640f;
	/// <summary>
	/// GlobalHelper.FormatScreenSize maps any screen onto this 640 by 960 space.
	/// </summary>
	public static readonly float WINDOW_SIZE_HEIGHT = 960f;
}
