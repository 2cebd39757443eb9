/*
 * Shows the result of a gacha draw once GachaAnimManager calls setDatas; until then Awake keeps
 * the object and both buttons hidden. setDatas reads the draw and balance data from the shared
 * NwGachaAction command and shows a single item or a scrolling list, depending on how many weapons
 * came back. It also sets the balance text and header and plays the jingle. If avatars were won,
 * an avatar window opens after a delay, and the buttons unlock only when it closes. Continue
 * checks the balance against the cost and either draws again or reports the shortage.
 */
using UnityEngine;
using System.Collections;

public class GachaResultManager : MonoBehaviour
{
	// 結果表示をするオブジェクト
	public GameObject		result_common;
	public GameObject		result_single;
	public GameObject		result_multi;
	public LHScrollList		scroll_list;
	public GachaResultItem	base_item;
	public GachaResultItem	simgle_item;
	public LHButton			return_button;
	public LHButton			continue_button;
	public TitleHeaderManager	header_manager;
	public SpriteText		info_text;

	// アバター入手演出ウィンドウ
	public CompositionAvaterResultWindow	avatar_window;
	public float			wait_avatar_time;

	/// <summary>
	/// Number of weapons drawn; it decides between the single and the multi layout.
	/// </summary>
	private int				_data_num;

	private NwGachaAction		_cmd_gacha_action;
	private NwDataGachaAction	_gacha_data;
	private NwSDataGachaViewer	_viewer_data;

	void Awake()
	{
		gameObject.SetActive( false );
		return_button.setActive( false );
		continue_button.setActive( false );
	}

	public void setDatas()
	{
		gameObject.SetActive( true );
		FooterManager.instance.show();
		// The footer is shown but blocked until _nextStep unblocks it.
		FooterManager.instance.block();
		

		// An isInit of false means the command holds a response; otherwise a timeout is raised and
		// nothing is shown.
		if( !NetworkManager.instance.getNwGachaAction().isInit() )
		{
			StartCoroutine( _setData() );
		}
		else
		{
			AssertManager.instance.setAssertType( AssertManager.AssertType.TIMEOUT );
		}
	}

	private IEnumerator _setData()
	{
		_gacha_data			= NetworkManager.instance.getNwGachaAction().getData();
		_viewer_data			= NetworkManager.instance.getNwGachaAction().getViewer();
	
		// データ数を取得, 表示を切り替えるのに使用する 大事
		_data_num		= _gacha_data.weapons.Length;

		_setInfoText();

		// Example: 10 weapons use the list and hide the single view; 1 weapon uses the single
		// view; 0 raises a timeout, though the header and jingle still run afterwards.
		if( _data_num > 1 )
		{
			result_single.SetActive( false );
			_setMultiple( _gacha_data.weapons );
		}
		else if( _data_num == 1 )
		{
			result_multi.SetActive( false );
			_setSingle( _gacha_data.weapons[0] );
		}
		else
		{
			AssertManager.instance.setAssertType( AssertManager.AssertType.TIMEOUT );
		}


		header_manager.setHeader( TextManager.getText( "gacha_result_header_text" ), _returnGachaTop );

		SoundManager.instance.playJingle(SoundManager.SeType.JNG_RESULT);
		
		// アバターが出現する
		if (_gacha_data.avatars != null && _gacha_data.avatars.Length > 0)
		{
			// The avatar window appears only after wait_avatar_time seconds.
			yield return new WaitForSeconds( wait_avatar_time ); 

				CompositionAvaterResultWindow window = Instantiate( avatar_window ) as CompositionAvaterResultWindow;
				window.setDelegate(
					delegate()
					{
						// Closing the avatar window is what unlocks the buttons and footer in this
						// path.
						window.windowClose();
						_nextStep();
					}
				);
				window.setData( _gacha_data.avatars );
			
	
		}
		else
		{
			// 処理の完了後にfooterのボタンを押せるようにする
			_nextStep();
		}
		
	}

	private void _nextStep()
	{
		// 処理の完了後にfooterのボタンを押せるようにする
		return_button.setActive( true );
		continue_button.setActive( true );
		FooterManager.instance.unBlock();
	}

	private void _setSingle( NwDataWeaponData data )
	{
		// premium_flag is inverted because setData takes an isNormal flag.
		simgle_item.setData( data, !_gacha_data.gacha.premium_flag );
	}

	private void _setMultiple( NwDataWeaponData[] datas )
	{
		foreach( NwDataWeaponData data in datas )
		{
			GachaResultItem item = Instantiate( base_item ) as GachaResultItem;
			item.setData( data, !_gacha_data.gacha.premium_flag );

			scroll_list.addItem( item.gameObject.GetComponent<LHScrollItem>() );
		}

		
	}

	private void _setInfoText()
	{
		string text			= string.Empty;
		int viewer_data		= 0;
		// possible_draw_count only goes into the text; the continue check compares against cost
		// alone.
		int need_count		= _gacha_data.gacha.possible_draw_count;
		int cost			= _gacha_data.gacha.cost;

		if( _gacha_data.gacha.premium_flag )
		{
			if( _gacha_data.gacha.use_ticket_flag )
			{
				text		= "gacha_ticket_infomation";
				viewer_data	= _viewer_data.gacha_ticket_count;
			}
			else
			{
				text		= "gacha_coin_infomation";
				viewer_data	= _viewer_data.coin;
			}
		}
		else
		{
			text		= "gacha_point_infomation";
			viewer_data	= ( int )_viewer_data.gacha_point;
		}

		// The format arguments are, in order: the current balance for the gacha's currency,
		// possible_draw_count and cost.
		info_text.Text = string.Format( TextManager.getText( text ), viewer_data, need_count, cost );
	}

	private bool _getContinueFlag()
	{
		bool flag		= false;

		if( _gacha_data.gacha.premium_flag )
		{
			if( _gacha_data.gacha.use_ticket_flag )
			{
				// Example: a cost of 5 with 5 tickets allows continuing; 4 tickets do not.
				flag = ( _viewer_data.gacha_ticket_count >= _gacha_data.gacha.cost );
			}
			else
			{
				flag = ( _viewer_data.coin >= _gacha_data.gacha.cost );
			}
		}
		else
		{
			flag = ( _viewer_data.gacha_point >= _gacha_data.gacha.cost );
		}

		return flag;
	}

	protected void cb_pushContinue()
	{
		if( _getContinueFlag() )
		{
			PopUpWindowManager.Instance.doubleButtonPopup ( TextManager.getText( "gacha_continue_confirm" ), true );
			PopUpWindowManager.Instance.setCallback( _retryGacha );
		}
		else
		{
			string message	= string.Empty;

			if( _gacha_data.gacha.premium_flag )
			{
				if( _gacha_data.gacha.use_ticket_flag )
				{
					message = "gacha_shortage_ticket";
				}
				else
				{
					message = "gacha_shortage_coin";
				}
			}
			else
			{
				message = "gacha_shortage_point";
			}

			PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( message ), true );
			// The shortage popup leads back to the Gacha top scene.
			PopUpWindowManager.Instance.setCallback( delegate(){ SceneManager.instance.startTopConnect( "Gacha" ); } );
		}
	}

	protected void _returnGachaTop()
	{
		return_button.setActive( false );
		SceneManager.instance.startTopConnect( "Gacha" );
	}

	private void _retryGacha()
	{
		// Continue stays disabled during the request; only the failure path turns it back on.
		continue_button.setActive( false );

		_cmd_gacha_action = NetworkManager.instance.getNwGachaAction();
		_cmd_gacha_action.setCallBack(
				cb_gachaActionSuccess,
				cb_gachaActionFailed
		);
		// Reuses this gacha's id and the static cur_possible stored when GachaManager started the
		// first draw.
		_cmd_gacha_action.execCmd( _gacha_data.gacha.id, GachaManager.cur_possible );
	}

	protected void cb_gachaActionSuccess()
	{
		LoadEffectManager.instance.create( delegate(){ SceneManager.instance.load( "GachaAnim" );} );
	}

	protected void cb_gachaActionFailed( NetworkManager.NetworkError error )
	{
		// Same error-to-message mapping as GachaManager, but shown through the popup manager
		// instead of a WebView alert.
		string				message		= "alert_gacha_error_connect";

		// エラーの種類ファイルから取得
		if( error == NetworkManager.NetworkError.INCONSISTENT )
		{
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

		// Closing the error popup re-enables the continue button so the player can try again.
		PopUpWindowManager.Instance.setCallback( delegate(){ continue_button.setActive( true ); } );
		PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( message ), true );
	}
}
