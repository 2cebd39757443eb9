/*
 * Shop scene with three tabs (special, supply, material) over one fetched shop list. Start waits
 * for the game to be ready, selects the special tab, and either fetches the list or reuses data
 * already loaded. setData rebuilds the scroll rows for the current tab from that data. A row's buy
 * tap opens a ShopDetailWindow, whose confirm sends the buy command; success shows the result and
 * refetches the list. The quantity picker and the material category filter both use
 * DropAndBoxManager, and each disables scrolling until its callback runs.
 */
using UnityEngine;
using System.Collections;

public class ShopMain : SceneBoardBase
{
	public enum ShopBtnType
	{
		INIT,
		SP,
		ITEM,
		MATERIAL
	}

	public			Color				bg_color;
	public			SpriteText			txt_have_jc			= null;

	private			NwShopBuy			_cmd_shop_buy		= null;
	private			NwShopList			_cmd_shop_list		= null;

	private			ShopBtnType			_cur_button			= ShopBtnType.INIT;

	public			GameObject			btn_sp				= null;
	public			GameObject			btn_item			= null;
	public			GameObject			btn_material		= null;

	public			GameObject			txt_buy_item_none	= null;

	public			LHScrollList		scroll_list			= null;
	private			Vector3				scroll_list_default_pos;

	public			ShopContainer		shop_container		= null;
	public			ShopContainer		shop_sp_container	= null;
	public			GameObject			filter              = null;
	public			SpriteText			txt_filter          = null;
	/// <summary>
	/// Highest count the quantity picker offers, whatever the item allows.
	/// </summary>
	private			int					_max_buy_count		= 100;	// 購入回数最大値

	private			NwMaterialConfig.CategoryKind		_cur_material_filter	= NwMaterialConfig.CategoryKind.ALL;

	public			ShopDetailWindow		detail_window		= null;
	private			ShopDetailWindow		_window				= null;
	private			NwSDataShopItem			_detail_data		= null;
	private			int						_buy_count			= 0;
	private			string[]				_buy_count_strings	= null;
	private			ShopContainer.ShopSelectNumResultDelegate	_select_num_delegate = null;

	public TitleHeaderManager header = null;
	public CharaMsgBoard     chara_board = null;

	private IEnumerator Start()
	{
		// Polls once per frame until GameController reports ready.
		while( !GameController.is_ready ){ yield return 0; }
		SoundManager.instance.playBgm(SoundManager.BgmType.HOME, true);
		FooterManager.instance.show();
		BackGroundManager.instance.change( BackGroundManager.BgType.EARTH, bg_color, true );

		_cmd_shop_list = NetworkManager.instance.getNwShopList();

		// Saved before the first setData, which moves the list back to this position on every
		// rebuild.
		scroll_list_default_pos = scroll_list.transform.localPosition;

		// Selects the tab before any data arrives, so the later setData knows which array to show.
		pushButton( ShopBtnType.SP );
		header.setHeader( TextManager.getText("shop_title_item"), backPhase );
		chara_board.setChara( CharaMsgBoard.Chara.SHOP );

		// Fetches only when the command reports it is in its initial state; otherwise it reuses
		// the cached result.
		if( _cmd_shop_list.isInit() )
		{
			startConnect();
		}
		else
		{
			setData();
		}
	}

	#region ------------------------------ BUY LIST CONNECT -------------------------------

	public void startConnect()
	{
		_cmd_shop_list.setCallBack(
			setData,
			errorConnect
		);

		_cmd_shop_list.execCmd();
	}

	public void errorConnect( NetworkManager.NetworkError error )
	{
		PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("alert_gacha_error_connect"));
		// On a list error, the OK button reloads the whole Shop scene to retry.
		PopUpWindowManager.Instance.setCallback( ()=>{
			SceneManager.instance.startTopConnect("Shop", true, null, null, -1, false );
		} );
	}

	public void setData()
	{
		LoadEffectManager.instance.release();

		NwDataShopList data = _cmd_shop_list.getData();
		// This label is later read back with int.Parse for the coin balance, so it must hold a
		// plain integer.
		txt_have_jc.Text = _cmd_shop_list.getData().viewer.coin.ToString();

		NwSDataShopItem[] datas =  null;
		AssetType type = AssetType.ITEM_IMAGE;
		Vector2 area = new Vector2( 320, 260 );
		Vector3 posi = scroll_list_default_pos;

		// In the INIT state no case matches: datas stays null and the "none" label is not touched.
		switch( _cur_button )
		{
			case ShopBtnType.SP:
				datas = data.specials;
				type = AssetType.SPECIAL_IMAGE;
				// The "none" label appears only for a null array; an empty array just gives an
				// empty list.
				buyItemNone(datas);
				break;
			case ShopBtnType.ITEM:
				datas = data.supplies;
				type = AssetType.ITEM_IMAGE;
				buyItemNone(datas);
				break;
			case ShopBtnType.MATERIAL:
				datas = data.materials;
				type = AssetType.MATERIAL_IMAGE;
				buyItemNone(datas);
				break;
		}

		scroll_list.clearList();
		scroll_list.transform.localPosition = posi;
		scroll_list.setViewableArea( area );
		if( datas != null )
		{
			var list = new System.Collections.Generic.List<NwSDataShopItem>( datas );
			for(int i = 0, MAX = list.Count; i < MAX; i++)
			{
				// In the material tab, a row is kept only if the filter is ALL or matches the
				// row's category.
				if( _cur_button == ShopBtnType.MATERIAL && _cur_material_filter != NwMaterialConfig.CategoryKind.ALL && _cur_material_filter != datas[i].category )
				{
					// フィルターと合致していなかった場合
					continue;
				}
				// Special rows use their own prefab and are shown only while purchases remain.
				if( _cur_button == ShopBtnType.SP )
				{
					// 残り購入回数がある場合のみ
					if( list[i].rest_purchasable_quantity > 0 )
					{
						var obj = Instantiate(shop_sp_container) as ShopContainer;
						obj.setData(list[i], type, showDetailWindow, showFilterWindow);
						scroll_list.addItem(obj.GetComponent<LHScrollItem>());
					}
					continue;
				}
				var container = Instantiate( shop_container ) as ShopContainer;
				container.setData( list[i], type, showDetailWindow, showFilterWindow );
				scroll_list.addItem( container.GetComponent<LHScrollItem>() );
			}
		}
	}

	private void buyItemNone( NwSDataShopItem[] datas )
	{
		txt_buy_item_none.SetActive( datas == null );
	}
	#endregion
	#region ------------------------------ BUTTONS -------------------------------

	public void touchSp()
	{
		pushButton( ShopBtnType.SP );
		setData();
	}
	
	public void touchItem()
	{
		pushButton( ShopBtnType.ITEM );
		setData();
	}

	public void touchMaterial()
	{
		pushButton( ShopBtnType.MATERIAL );
		setData();
	}

	private void pushButton( ShopBtnType btn )
	{
		// Selecting the active tab again does nothing here, though touchSp and the others still
		// rebuild the list.
		if( _cur_button == btn ){ return; }

		_cur_button = btn;

		// The chosen tab's button turns white and is disabled; the other two turn light gray (0.47
		// grey text) and are enabled.
		GameObject[] obj = new GameObject[2];
		GameObject	 obj2= null;
		switch( _cur_button )
		{
			case ShopBtnType.SP:
				obj2 = btn_sp;
				obj[0] = btn_item;
				obj[1] = btn_material;
				break;
			case ShopBtnType.ITEM:
				obj2 = btn_item;
				obj[0] = btn_sp;
				obj[1] = btn_material;
				break;
			case ShopBtnType.MATERIAL:
				obj2 = btn_material;
				obj[0] = btn_item;
				obj[1] = btn_sp;
				break;
			default:
				obj2 = obj[0] = obj[1] = null;
				break;
		}
		if( obj2 )
		{
			obj2.GetComponent<LHCommonButton>().changeType( LHCommonButton.ColorType.WHITE );
			obj2.GetComponent<LHCommonButton>().setActive( false );
			obj2.GetComponent<LHText>().setTextColor( Color.white );
		}
		for(int i = 0;i < 2;i++)
		{
			if( obj[i] == null ){ continue; }
			obj[i].GetComponent<LHCommonButton>().changeType( LHCommonButton.ColorType.LIGHTGRAY );
			obj[i].GetComponent<LHCommonButton>().setActive( true );
			obj[i].GetComponent<LHText>().setTextColor( new Color( 0.47f, 0.47f, 0.47f ) );
		}
	}

	private void touchCoin()
	{
		SceneManager.instance.startTopConnect("Coin", true, null, null, -1, false );
	}

	public void showDetailWindow( NwSDataShopItem data, int buyCount )
	{
		_detail_data = data;
		_buy_count = buyCount;
		// A new window is instantiated for each detail tap.
		_window = Instantiate( detail_window ) as ShopDetailWindow;
		AssetType type = AssetType.ITEM_IMAGE;
		if( _cur_button == ShopBtnType.MATERIAL ){ type = AssetType.MATERIAL_IMAGE; }
		else if( _cur_button == ShopBtnType.SP ){ type = AssetType.SPECIAL_IMAGE; }
		scroll_list.is_enabled = false;
		// The coin balance comes from parsing the label that setData wrote.
		_window.setData( _detail_data, _buy_count, int.Parse( txt_have_jc.text ), type, startBuyConnect );
		// endDetailWindow is passed by name and enables scrolling again when the window ends.
		_window.setEndCallBack( gameObject, "endDetailWindow" );
		_window.inAnim();
	}

	public void startBuyConnect( bool isBuy )
	{
		// Cancel also comes through here, with false, and sends nothing.
		if( isBuy )
		{
			NwShopBuy cmd = NetworkManager.instance.getNwShopBuy();
			cmd.setCallBack( successBuyConnect, errorBuyConnect );
			cmd.execCmd(_detail_data.id, _buy_count);
		}
	}

	public void endDetailWindow()
	{
		scroll_list.is_enabled = true;
	}

	private void successBuyConnect()
	{
		// The new balance is computed locally: a label of 500 minus a price of 30 times 3 leaves
		// 410. startConnect then refetches the list, and setData rewrites the label from the
		// server.
		_window.setResultMode( int.Parse( txt_have_jc.Text ) - ( _detail_data.coin * _buy_count ) );
		startConnect();
	}

	private void errorBuyConnect( NetworkManager.NetworkError error )
	{
		// Only INCONSISTENT shows a message; its OK button refetches the list.
		if( error == NetworkManager.NetworkError.INCONSISTENT )
		{
			// 処理が異なった際に対応
			NwShopBuy.ErrorType type = NetworkManager.instance.getNwShopBuy().getError();
			string mes = TextManager.getText( "error_shop_buy_" + type.ToString().ToLower() );
			PopUpWindowManager.Instance.singleButtonPopup( mes );
			PopUpWindowManager.Instance.setCallback(()=>{
				startConnect();
			});
		}
	}

	public void backPhase()
	{
		SceneManager.instance.loadPrevSceneAsync();
	}
	#endregion

	#region filter Window
	/// <summary>
	/// Builds the picker choices. maxCount is capped at 100. If it is zero or less, the method
	/// returns before scrolling is disabled. Up to 10 gives 1 through max. Above 10 gives 1–10,
	/// then the tens up to below max, then max itself. With 35, s is 3 and the 13 entries are 1–10,
	/// 20, 30, 35. With 40, s drops to 3 and the list ends 20, 30, 40 with no duplicate.
	/// </summary>
	public void showFilterWindow( int curCount, int maxCount, ShopContainer.ShopSelectNumResultDelegate del )
	{
		_select_num_delegate = del;
		_buy_count_strings = null;
		if( maxCount > _max_buy_count ){ maxCount = _max_buy_count; }
		if( maxCount <= 0 ){ return; }
		if( maxCount <= 10 )
		{
			_buy_count_strings = new string[ maxCount ];
			for( int i = 0; i < maxCount; ++i )
			{
				_buy_count_strings[ i ] = ( i+1 ).ToString();
			}
		}
		else
		{
			int s = maxCount / 10;
			if( maxCount % 10 == 0 )
			{
				-- s;
			}
			_buy_count_strings = new string[ s + 10 ];
			int i = 0;
			for( ; i < 10; ++i )
			{
				_buy_count_strings[ i ] = ( i+1 ).ToString();
			}
			for( int j = 1; j < s; ++j )
			{
				_buy_count_strings[ i++ ] = ( ( j+1 ) * 10 ).ToString();
			}
			_buy_count_strings[ i ] = maxCount.ToString();
		}

		scroll_list.is_enabled = false;
		// The preselected entry is found by matching curCount's text; a count not in the list,
		// such as 15, gives -1.
		DropAndBoxManager.instance.setItems( _buy_count_strings, cbSelectBuyNum, System.Array.IndexOf( _buy_count_strings, curCount.ToString() ) );
	}

	private void cbSelectBuyNum( int index )
	{
		scroll_list.is_enabled = true;
		// The chosen entry's text is parsed back into the count that goes to the row.
		_select_num_delegate( int.Parse( _buy_count_strings[ index ] ) );
	}

	private void showMaterialFilter()
	{
		scroll_list.is_enabled = false;
		// The picker index is used directly as the CategoryKind value, so the text array's order
		// has to match the enum.
		DropAndBoxManager.instance.setItems( TextManager.getArrText("material_filter"), cbMaterialFilter, (int)_cur_material_filter );
	}

	private void cbMaterialFilter( int index )
	{
		scroll_list.is_enabled = true;
		// The list is rebuilt only when the category actually changes.
		if( (int)_cur_material_filter != index )
		{
			_cur_material_filter = (NwMaterialConfig.CategoryKind)index;
			setData();
		}
	}
	#endregion
}
