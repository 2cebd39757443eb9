/*
 * Shows one scrollable weapon list shared by several screens, chosen by WeaponListMode. createData
 * reads the already fetched inventory or storage list, keeps the weapons the mode allows, sorts
 * them and builds one item per weapon. A tap is routed by mode to a detail window, a selection
 * toggle, DeckWeaponList or the caller's callback. Multi-selection lives in _select_list and is
 * shown by one CardSelectControll. Confirming either sends a package sell or deposit and reloads,
 * or hands a copy to the caller. Selling, depositing and withdrawing from the detail window run
 * NetworkManager commands and refresh in their success callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

// 武器一覧（所持・倉庫・デッキ・強化・進化・一括売却・一括預け）の共通画面
public class WeaponListManager : MonoBehaviour
{
	public enum WeaponListMode
	{
		Inventory,			// 所持武器（詳細から売却・倉庫へ）
		Deck,				// デッキ編成
		EnhansedBase,		// 強化のベース選択
		EnhansedMaterial,	// 強化の素材選択
		Evolution,			// 進化する武器の選択
		PackageSell,		// 一括売却
		PackageSend,		// 一括で倉庫へ
		Storage,			// 倉庫（詳細から所持へ戻す）
	}

	public delegate void SelectWeaponDelegate( NwDataWeaponData data );
	public delegate void SelectCtrlDelegate( List<NwDataWeaponData> list, int money, int count );
	public delegate void SellDelegate( int gold );

	public WeaponListHelper		weapon_list_helper;
	public GameObject			weapon_item_prefab;		// 一覧の項目（WeaponListItem）
	public WeaponDetailWindow	detail_window_prefab;	// 武器詳細ウィンドウ
	public CardSelectControll	select_ctrl_prefab;		// 複数選択の決定・クリア
	public InventoryControll	inventory_ctrl;			// 所持数・一括売却・一括預け（所持品）
	public StorageControll		storage_ctrl;			// ページ切り替え（倉庫）
	public Color				bg_color;

	/// <summary>
	/// _toggleSelect ignores a tap on an unselected weapon once the selection reaches this cap.
	/// </summary>
	public int max_material_num = 5;		// 強化素材の最大数
	public int max_package_num = 10;		// 一括選択の最大数

	public bool enable
	{
		set { gameObject.SetActive( value ); }
	}

	////////////////////////////////////////////////////////////

	private WeaponListMode						_mode;
	private NwWeaponConfig.WeaponSortMode		_sort_mode;
	/// <summary>
	/// Holds the filtered and sorted weapons on screen; each createData call rebuilds it.
	/// </summary>
	private List<NwDataWeaponData>				_weapon_data_list	= new List<NwDataWeaponData>();
	/// <summary>
	/// Selected weapons are matched by id. The list is emptied when package sell or send starts, on
	/// reload and when package selection ends.
	/// </summary>
	private List<NwDataWeaponData>				_select_list		= new List<NwDataWeaponData>();
	/// <summary>
	/// This weapon is kept out of the material list by id. Its enhancement_gold also prices the
	/// material selection. A tap in EnhansedBase or Evolution mode sets it too.
	/// </summary>
	private NwDataWeaponData					_base_weapon;
	private TitleHeaderManager					_header;
	/// <summary>
	/// Zero-based storage page. Each page is fetched as 100 items starting at page * 100.
	/// </summary>
	private int									_storage_page;

	private WeaponDetailWindow					_detail_window;
	private CardSelectControll					_select_ctrl;

	private SelectWeaponDelegate				_select_weapon_del;
	private SelectCtrlDelegate					_select_ctrl_del;
	private SellDelegate						_sell_del;

	////////////////////////////////////////////////////////////

	// 一覧の生成（取得済みの武器一覧から）
	public void createData( WeaponListMode mode, NwWeaponConfig.WeaponSortMode sortMode )
	{
		_mode		= mode;
		_sort_mode	= sortMode;

		// Storage mode reads the storage command's data and every other mode reads the weapon
		// list, so the matching list must already have been fetched.
		NwDataWeaponData[] datas = ( mode == WeaponListMode.Storage )
			? NetworkManager.instance.getNwStorageList().getData()
			: NetworkManager.instance.getNwWeaponList().getData();

		inventory_ctrl.gameObject.SetActive( mode == WeaponListMode.Inventory );
		storage_ctrl.gameObject.SetActive( mode == WeaponListMode.Storage );

		_weapon_data_list.Clear();
		if( datas != null )
		{
			foreach( NwDataWeaponData data in datas )
			{
				if( _isListItem( data ) )
				{
					_weapon_data_list.Add( data );
				}
			}
		}
		NwWeaponConfig.sort( ref _weapon_data_list, _sort_mode );

		if( mode == WeaponListMode.Inventory )
		{
			// Shows the full length of the fetched inventory; Inventory mode filters nothing out
			// anyway.
			inventory_ctrl.setData( ( datas != null ) ? datas.Length : 0 );
		}

		_createList();
	}

	public void setTitleHeader( TitleHeaderManager header )
	{
		_header = header;
	}

	public void setSelectWeaponCallback( SelectWeaponDelegate del )
	{
		_select_weapon_del = del;
	}

	public void setSellCallback( SellDelegate del )
	{
		_sell_del = del;
	}

	// 強化のベース武器（素材の一覧から外す）
	public void setBaseWeapon( NwDataWeaponData data )
	{
		_base_weapon = data;
	}

	// 選択済みの素材
	public void getWeaponData( List<NwDataWeaponData> list )
	{
		// A new list holding the same items, so later toggles leave the caller's list as it is.
		_select_list = new List<NwDataWeaponData>( list );
	}

	// 選択済みから外す
	public void deleteSelectListWeapon( NwDataWeaponData data )
	{
		// Removes by id rather than by reference, so an equal weapon from a refetched list also
		// matches.
		_select_list.RemoveAll( ( NwDataWeaponData w ) => w.id == data.id );
	}

	// 複数選択の決定・クリアを出す
	public void setSelectCtrl( SelectCtrlDelegate del )
	{
		_select_ctrl_del = del;
		_createSelectCtrl();
	}

	public void deleteSelectCtrl()
	{
		_select_ctrl_del = null;
		if( _select_ctrl != null )
		{
			Destroy( _select_ctrl.gameObject );
		}
		_select_ctrl = null;
	}

	// 一括売却
	public void setPackageSellMode()
	{
		_mode = WeaponListMode.PackageSell;
		_select_list.Clear();
		_createSelectCtrl();
		_select_ctrl.setPackageSellMode();
	}

	// 一括で倉庫へ
	public void setPackageSendMode()
	{
		_mode = WeaponListMode.PackageSend;
		_select_list.Clear();
		_createSelectCtrl();

		NwStorageList storage = NetworkManager.instance.getNwStorageList();
		// Free slots come first from the last fetched storage totals (for example items_max 200
		// and total_results 150 give 50), and are updated again when the fresh storage fetch
		// returns.
		_select_ctrl.setPackageSendMode( storage.items_max - storage.total_results );

		// 倉庫の空き数は倉庫の一覧を取ってから
		storage.setCallBack( () => _select_ctrl.updateStorageStock( storage.items_max - storage.total_results ), ( NetworkManager.NetworkError err ) => {} );
		storage.execCmd( 100 );
	}

	// 倉庫（100件ごとのページ）
	public void setStorageMode()
	{
		_mode = WeaponListMode.Storage;
		storage_ctrl.setData( _pushStoragePage, _pushStorageLeft, _pushStorageRight );
		storage_ctrl.updateData( _storage_page );
		storage_ctrl.setCenterBtnText( _storage_page );
	}

	// 一括選択の終了
	public void endPackageSellWepList()
	{
		deleteSelectCtrl();
		_select_list.Clear();
	}

	public void scrollCameraEnable( bool isEnabled )
	{
		weapon_list_helper.scroll_list.is_enabled = isEnabled;
	}

	////////////////////////////////////////////////////////////

	// モードごとに一覧に出す武器
	private bool _isListItem( NwDataWeaponData data )
	{
		switch( _mode )
		{
			case WeaponListMode.EnhansedBase:
				// Only the weapon whose alias is "LimitBreakItem" is kept out of base selection.
				return data.alias != "LimitBreakItem";
			case WeaponListMode.EnhansedMaterial:
				// Equipped weapons and the chosen base cannot be materials. With no base set, only
				// equipped ones are dropped.
				return !data.equipped_flag && ( _base_weapon == null || data.id != _base_weapon.id );
			case WeaponListMode.Evolution:
				return data.makeable_flag;
			case WeaponListMode.PackageSell:
			case WeaponListMode.PackageSend:
				return !data.equipped_flag;
			default:
				return true;
		}
	}

	private void _createList()
	{
		Vector2 img_size = weapon_item_prefab.GetComponent<WeaponListItem>().picture_size;
		weapon_list_helper.initList( img_size, _mode == WeaponListMode.EnhansedMaterial );

		foreach( NwDataWeaponData data in _weapon_data_list )
		{
			GameObject item = Instantiate( weapon_item_prefab ) as GameObject;
			item.name = "weapon_" + data.id;
			item.GetComponent<WeaponListItem>().setData( data, touchItem );
			weapon_list_helper.addItem( item );
		}
		// Brings the count, money and fix button of an existing selection control in line with
		// _select_list after the rebuild.
		_updateSelectCtrl();
	}

	// 項目タップ
	public void touchItem( NwDataWeaponData data, WeaponListItem item )
	{
		switch( _mode )
		{
			case WeaponListMode.EnhansedBase:
			case WeaponListMode.Evolution:
				_base_weapon = data;	// 選んだベースは素材の一覧に出さない
				if( _select_weapon_del != null )
				{
					_select_weapon_del( data );
				}
				break;

			case WeaponListMode.EnhansedMaterial:
				_toggleSelect( data, max_material_num );
				break;

			case WeaponListMode.PackageSell:
			case WeaponListMode.PackageSend:
				_toggleSelect( data, max_package_num );
				break;

			case WeaponListMode.Inventory:
				// Inventory details get the sell and deposit handlers; the equipped flag is passed
				// along to the detail window.
				_openDetail( data ).setData( data, data.equipped_flag, WeaponDetailWindow.DetailMode.INVENTORY, _sellWeapon, _sendWeapon );
				break;

			case WeaponListMode.Deck:
				// デッキ編成は同じ物の DeckWeaponList が装備を受け持つ
				GetComponent<DeckWeaponList>().touchItem( data, item );
				break;

			case WeaponListMode.Storage:
				_openDetail( data ).setData( data, false );
				_detail_window.setStorageDetail( _takeWeapon );
				break;

			default:
				_openDetail( data ).setData( data, data.equipped_flag );
				_detail_window.setDeckDetail( null );
				break;
		}
	}

	private WeaponDetailWindow _openDetail( NwDataWeaponData data )
	{
		// Each call creates and animates a new window. _detail_window tracks only the latest one,
		// which is the one _closeDetail closes.
		_detail_window = Instantiate( detail_window_prefab ) as WeaponDetailWindow;
		_detail_window.inAnim();
		return _detail_window;
	}

	private void _closeDetail()
	{
		if( _detail_window != null )
		{
			_detail_window.closeAnim();
		}
		_detail_window = null;
	}

	// 選択・選択解除
	private void _toggleSelect( NwDataWeaponData data, int maxNum )
	{
		// A tapped weapon that is already selected is removed. Otherwise it is added only below
		// the cap: with max_material_num 5 and five chosen, a sixth tap does nothing.
		if( _select_list.Exists( ( NwDataWeaponData w ) => w.id == data.id ) )
		{
			deleteSelectListWeapon( data );
		}
		else if( _select_list.Count < maxNum )
		{
			_select_list.Add( data );
		}
		_updateSelectCtrl();
	}

	private void _createSelectCtrl()
	{
		if( _select_ctrl == null )
		{
			// Created once and parented here; later calls reuse it and only rebind the fix and
			// clear delegates.
			_select_ctrl = Instantiate( select_ctrl_prefab ) as CardSelectControll;
			_select_ctrl.transform.parent = transform;
		}
		_select_ctrl.setDelegate( _fixSelect, _clearSelect );
		_updateSelectCtrl();
	}

	// 選択数と金額の表示
	private void _updateSelectCtrl()
	{
		if( _select_ctrl == null ) return;

		_select_ctrl.setMoneyText( _getSelectMoney().ToString() );
		_select_ctrl.setCountText( _select_list.Count.ToString() );
		// The fix button is usable only while something is selected.
		_select_ctrl.FixBtnEnable = _select_list.Count > 0;
	}

	// 強化なら必要ゴールド、一括売却なら売却額
	private int _getSelectMoney()
	{
		if( _mode == WeaponListMode.EnhansedMaterial )
		{
			// Enhancement cost is per material. For example, a base with enhancement_gold 300 and
			// three materials gives 900, and with no base the cost is 0.
			return ( _base_weapon != null ) ? _base_weapon.enhancement_gold * _select_list.Count : 0;
		}

		// In every other mode the money is the sum of the selected weapons' gold, such as 120 + 80
		// = 200.
		int money = 0;
		foreach( NwDataWeaponData data in _select_list )
		{
			money += data.gold;
		}
		return money;
	}

	private void _clearSelect()
	{
		_select_list.Clear();
		_updateSelectCtrl();
	}

	// 選択の決定
	private void _fixSelect()
	{
		switch( _mode )
		{
			case WeaponListMode.PackageSell:
				NwWeaponPackageSell cmd_sell = NetworkManager.instance.getNwWeaponPackageSell();
				cmd_sell.setCallBack( () => {
					if( _header != null )
					{
						// The header shows the gold reported back by the package sell command.
						_header.Money = cmd_sell.getViewer().gold.ToString();
					}
					_reloadList();
				}, ( NetworkManager.NetworkError err ) => {} );
				cmd_sell.execCmd( _getSelectIds() );
				break;

			case WeaponListMode.PackageSend:
				NwPackageStorageSend cmd_send = NetworkManager.instance.getNwPackageStorageSend();
				cmd_send.setCallBack( _reloadList, ( NetworkManager.NetworkError err ) => {} );
				cmd_send.execCmd( _getSelectIds() );
				break;

			default:
				if( _select_ctrl_del != null )
				{
					// Hands the caller a copy, so its changes leave _select_list untouched.
					_select_ctrl_del( new List<NwDataWeaponData>( _select_list ), _getSelectMoney(), _select_list.Count );
				}
				break;
		}
	}

	private long[] _getSelectIds()
	{
		long[] ids = new long[_select_list.Count];
		for( int i = 0; i < ids.Length; i++ )
		{
			ids[i] = _select_list[i].id;
		}
		return ids;
	}

	// 一覧を取り直して作り直す
	private void _reloadList()
	{
		_select_list.Clear();
		NwWeaponList cmd = NetworkManager.instance.getNwWeaponList();
		// The rebuild keeps the current mode and sort; a failed fetch leaves the old list on
		// screen.
		cmd.setCallBack( () => createData( _mode, _sort_mode ), ( NetworkManager.NetworkError err ) => {} );
		cmd.execCmd( 100 );
	}

	// 売却（詳細ウィンドウから）
	private void _sellWeapon( NwDataWeaponData data )
	{
		NwWeaponSell cmd = NetworkManager.instance.getNwWeaponSell();
		cmd.setCallBack( () => {
			_closeDetail();
			// New gold is worked out here as the gold cached in the weapon list's viewer plus the
			// sale price, so 1000 + 250 gives 1250.
			int gold = NetworkManager.instance.getNwWeaponList().getViewer().gold + data.gold;
			PopUpWindowManager.Instance.singleButtonPopup( string.Format( TextManager.getText( "sell_result" ), data.name ) );
			if( _sell_del != null )
			{
				_sell_del( gold );
			}
		}, ( NetworkManager.NetworkError err ) => {
			// Only the equipped-weapon error shows a message; other failures close nothing and say
			// nothing.
			if( cmd.getError() == NwWeaponSell.ErrorType.WEAPON_EQUIP )
			{
				PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( "error_sell_weapon_equip" ) );
			}
		} );
		cmd.execCmd( data.id );
	}

	// 倉庫へ預ける（詳細ウィンドウから）
	private void _sendWeapon( NwDataWeaponData data )
	{
		NwPackageStorageSend cmd = NetworkManager.instance.getNwPackageStorageSend();
		cmd.setCallBack( () => {
			_closeDetail();
			if( _sell_del != null )
			{
				// Depositing does not change gold, so the cached weapon-list gold is passed as it
				// is.
				_sell_del( NetworkManager.instance.getNwWeaponList().getViewer().gold );
			}
		}, ( NetworkManager.NetworkError err ) => {} );
		cmd.execCmd( new long[] { data.id } );
	}

	// 倉庫から所持へ戻す（詳細ウィンドウから）
	private void _takeWeapon( NwDataWeaponData data )
	{
		NwStorageTake cmd = NetworkManager.instance.getNwStorageTake();
		cmd.setCallBack( () => {
			_closeDetail();
			// After a withdrawal the current storage page is fetched again and rebuilt.
			_loadStoragePage();
		}, ( NetworkManager.NetworkError err ) => {} );
		cmd.execCmd( data.id );
	}

	// 倉庫の今のページを取り直す
	private void _loadStoragePage()
	{
		NwStorageList cmd_list = NetworkManager.instance.getNwStorageList();
		cmd_list.setCallBack( () => {
			createData( WeaponListMode.Storage, _sort_mode );
			storage_ctrl.updateData( _storage_page );
			storage_ctrl.setCenterBtnText( _storage_page );
		}, ( NetworkManager.NetworkError err ) => {} );
		// The offset is page * 100, so page 2 (shown as "3") starts at item 200.
		cmd_list.execCmd( 100, _storage_page * 100 );
	}

	// ページ番号を選ぶ
	private void _pushStoragePage()
	{
		int max_page = storage_ctrl.sel_page_max;
		string[] names = new string[max_page];
		for( int i = 0; i < max_page; i++ )
		{
			// Pages are shown from 1, while the selected index stays zero-based and equals
			// _storage_page.
			names[i] = ( i + 1 ).ToString();
		}
		// List scrolling is turned off while the page picker is open, and _selectStoragePage turns
		// it back on.
		scrollCameraEnable( false );
		DropAndBoxManager.instance.setItems( names, _selectStoragePage, _storage_page );
	}

	private void _selectStoragePage( int selectedId )
	{
		scrollCameraEnable( true );
		// Choosing the page already shown skips the refetch.
		if( selectedId == _storage_page ) return;

		_storage_page = selectedId;
		_loadStoragePage();
	}

	private void _pushStorageLeft()
	{
		_storage_page--;
		_loadStoragePage();
	}

	private void _pushStorageRight()
	{
		_storage_page++;
		_loadStoragePage();
	}
}
