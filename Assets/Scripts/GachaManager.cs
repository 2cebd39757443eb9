/*
 * Runs the gacha top screen. Once the game is ready it sets up sound, footer and background, then
 * opens the configured gacha page in a WebView. Messages from the page arrive in cb_webview, which
 * starts a draw, opens the coin shop or passes default data on. A draw stores its id and flag in
 * static fields and sends the gacha request. On success it loads the GachaAnim scene; on failure
 * it shows the error as an alert inside the WebView.
 */
using UnityEngine;
using System.Collections;

public class GachaManager : MonoBehaviour
{
	public Color		bg_color;

	// ガチャアニメイベントで使用される変数
	public static		int		cur_gacha_id;
	public static		bool	cur_possible;

	private NwGachaAction	_cmd_gacha_action;


	IEnumerator	Start()
	{
		while( !GameController.is_ready ) yield return 0;

		SoundManager.instance.playBgm( SoundManager.BgmType.GROWTH );
		FooterManager.instance.show();
		BackGroundManager.instance.change( BackGroundManager.BgType.PLAIN, bg_color );
		LoadEffectManager.instance.release();

		_openWebView();
	}

	private void _openWebView()
	{
		string				url		= NetworkManager.instance.getNwConfiguration().getData().webview.gacha;
		// The page fills the window width and all but 40 units of its height. Example: a height of
		// 960 gives a size height of 920 and a y of -460.
		Vector2				pos		= new Vector2( GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f, -( GlobalConfig.WINDOW_SIZE_HEIGHT - 40 ) * 0.5f );
		Vector2				size	= new Vector2( GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT - 40 );

		WebViewManager.instance.openUrl( url, pos, size, cb_webview, true, false );
	}

	protected void cb_webview( System.Collections.Hashtable data )
	{
		switch( WebViewManager.instance.type )
		{
		case WebViewManager.DataType.GACHA_START:
			// The values arrive as hashtable entries; int.Parse and bool.Parse throw if the
			// entries do not hold valid text.
			int gachaId			= int.Parse( data["gachaId"].ToString() );
			bool isPossible		= bool.Parse( data["possible"].ToString() );
			_playGacha( gachaId, isPossible );
			break;
		case WebViewManager.DataType.BUY_COIN:
			_buyCoin();
			break;
		case WebViewManager.DataType.DEFAULT:
			WebViewManager.instance.cb_default( data );
			break;
		}
	}

	private void _playGacha( int gachaId, bool isPossible )
	{
		// Store Variables
		cur_gacha_id = gachaId;
		cur_possible = isPossible;

		// Connect With WebView Call, because Gatcha-animation is Unity's animation
		_cmd_gacha_action = NetworkManager.instance.getNwGachaAction();
		_cmd_gacha_action.setCallBack(
				cb_gachaActionSuccess,
				cb_gachaActionFailed
		);
		_cmd_gacha_action.execCmd( ( long )gachaId, isPossible );
	}

	protected void cb_gachaActionSuccess()
	{
		LoadEffectManager.instance.create( delegate(){ SceneManager.instance.load( "GachaAnim" );} );
	}

	protected void cb_gachaActionFailed( NetworkManager.NetworkError error )
	{
		string				title		= TextManager.getText( "alert_gacha_title" );
		string				buttonText	= TextManager.getText( "alert_gacha_button_text" );
		string				message		= "alert_gacha_error_connect";

		// エラーの種類ファイルから取得
		if( error == NetworkManager.NetworkError.INCONSISTENT )
		{
			// Only INCONSISTENT errors consult the command's error type; any other error, or an
			// unlisted type, keeps the connection-error message.
			switch( _cmd_gacha_action.getError() )
			{
			case NwGachaAction.ErrorType.SHORTAGE_COIN:
				message = "alert_gacha_shortage_coin";
				break;
			case NwGachaAction.ErrorType.SHORTAGE_GOLD:
				message = "alert_gacha_shortage_gold";
				break;
			case NwGachaAction.ErrorType.ALREADY_CLOSED:
				message = "alert_gacha_already_closed";
				break;
			}
		}
		message		= TextManager.getText( message );

		// webview上のalert文を表示
		WebViewManager.instance.setAlert( title, message, buttonText );
	}

	// ※激注 ガチャ内でのみの購入ボタンです。(buywebviewから来ている事前条件必須)
	private void _buyCoin()
	{
		SceneManager.instance.startTopConnect( "Coin" );
	}
}
