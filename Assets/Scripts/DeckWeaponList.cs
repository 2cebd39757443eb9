/*
 * Weapon picker for deck editing. createData copies the weapon-list command's data and calls
 * createList, which sorts, filters and builds one DeckWeaponItem per shown weapon, marking those
 * already set in the deck. Touching an item opens a detail popup; its set button adds the weapon
 * through deck_edit_scr, closes the popup and steps the header back one phase. While the popup or
 * a filter or sort dropdown is open the scroll list is disabled, and it is enabled again when the
 * popup closes or a choice is made.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckWeaponList : SceneBoardBase
{
	public DeckHeader deck_header_scr;
	public DeckEdit deck_edit_scr;
	public DeckWeaponDetailWindow detail_window;
	DeckWeaponDetailWindow _detail_window;
	public GameObject weapon_item;
	
	List<NwDataWeaponData> _weapon_data_list = new List<NwDataWeaponData>();
	/// <summary>
	/// Maps weapon id to the item built for it in the latest createList; only the first item per id
	/// is kept.
	/// </summary>
	Dictionary<long, DeckWeaponItem> _weapon_item_list = new Dictionary<long, DeckWeaponItem>();

	public WeaponListHelper weapon_list_helper;
	
	NwWeaponList _cmd_weapon_list;
	
	public SpriteText txt_filter;
	NwWeaponConfig.WeaponFilter _cur_filter_mode = NwWeaponConfig.WeaponFilter.ALL;
	public SpriteText txt_sort;
	NwWeaponConfig.WeaponSortMode _cur_sort_mode;
	
	public Color bg_color;
		
	void Start()
	{
		// Fetches the command object that createData reads from.
		_cmd_weapon_list = NetworkManager.instance.getNwWeaponList();
	}
	
	public void createData()
	{
		NwDataWeaponData[] t_weapon_data = _cmd_weapon_list.getData();
		// Without data, nothing changes and the current list stays.
		if( t_weapon_data == null ) {
			return;
		}
		
		_weapon_data_list.Clear();
		int weapon_num = t_weapon_data.Length;
		for( int i = 0; i < weapon_num; i++ )
		{
			_weapon_data_list.Add( t_weapon_data[i] );
		}
		
		createList();
		BackGroundManager.instance.changeColor( 0f, bg_color, true );
	}
	
	public void createList()
	{
		// Ids already set in the deck; each match below is removed from this list, so one deck
		// entry marks at most one weapon item.
		List<long> set_weapon_ids = deck_edit_scr.getSetWeaponIds();

		// Sorting covers the full list before filtering, so the shown items keep the sort order.
		NwWeaponConfig.sort( ref _weapon_data_list, _cur_sort_mode );
		Vector2 img_size = weapon_item.GetComponent<DeckWeaponItem>().picture_size;
		weapon_list_helper.initList( img_size, false );
		
		txt_filter.Text = NwWeaponConfig.getWeaponFilterList()[(int)_cur_filter_mode];
		txt_sort.Text = NwWeaponConfig.getWeaponSortList()[(int)_cur_sort_mode];
		int num = _weapon_data_list.Count;
		
		_weapon_item_list.Clear();
		for( int i = 0; i < num; ++i )
		{
			// With the ALL filter, every weapon is shown without a match test.
			if( _cur_filter_mode != NwWeaponConfig.WeaponFilter.ALL )
			{
				if( ! NwWeaponConfig.isFilterMatchItem( _cur_filter_mode, _weapon_data_list[i] ) )
				{
					continue;
				}
			}
			
			GameObject weapon_item_instance = Instantiate( weapon_item ) as GameObject;
			DeckWeaponItem dwi = weapon_item_instance.GetComponent<DeckWeaponItem>();
			dwi.setData( _weapon_data_list[i], touchItem );
			if( !_weapon_item_list.ContainsKey( _weapon_data_list[i].id ) )
				_weapon_item_list.Add( _weapon_data_list[i].id, dwi );
			
			if( set_weapon_ids.Count > 0 && set_weapon_ids.Contains( _weapon_data_list[i].id ) )
			{
				dwi.setEquipMode( true );
				set_weapon_ids.Remove( _weapon_data_list[i].id );
			}
			else
			{
				dwi.setEquipMode( false );
			}
			
			weapon_list_helper.addItem( weapon_item_instance );
		}
	}
	
	/// <summary>
	/// The equipped state is read from the deck, not from the item; the popup hides its set button
	/// for equipped weapons.
	/// </summary>
	public void touchItem( NwDataWeaponData data, WeaponListItem obj )
	{
		List<long> set_weapon_ids = deck_edit_scr.getSetWeaponIds();
		bool isEquip = set_weapon_ids.Contains( data.id );
		_detail_window = Instantiate( detail_window ) as DeckWeaponDetailWindow;
		_detail_window.setData( data, isEquip, equipWeapon );
		_detail_window.setEndCallBack( gameObject, "endWeaponDetailWindow" );
		weapon_list_helper.scroll_list.is_enabled = false;
		_detail_window.inAnim();
	}
	
	public void endWeaponDetailWindow()
	{
		weapon_list_helper.scroll_list.is_enabled = true;
	}
	
	/// <summary>
	/// Swaps the popup's end callback so closing after a set also steps the header back, then
	/// starts the close animation.
	/// </summary>
	public void equipWeapon( NwDataWeaponData data )
	{
		deck_edit_scr.addDeck( data );
		_detail_window.setEndCallBack( gameObject, "endSetDeck" );
		_detail_window.closeAnim();
	}
	
	public void endSetDeck()
	{
		endWeaponDetailWindow();
		deck_header_scr.backPhase();
	}
	
	/// <summary>
	/// Clears the equip mark on the item with this id, if one was built.
	/// </summary>
	public void unEquipWeapon( int id )
	{
		if( _weapon_item_list.ContainsKey( id ) )
		{
			_weapon_item_list[id].setEquipMode( false );
		}
	}

	public void showFilterList()
	{
		weapon_list_helper.scroll_list.is_enabled = false;
		string[] filter_list = TextManager.getArrText( "weapon_filter" );
		DropAndBoxManager.instance.setItems( filter_list, filterCallback, (int)_cur_filter_mode );
	}
	
	/// <summary>
	/// Scrolling is re-enabled first; picking the current filter again does nothing, otherwise the
	/// list is rebuilt.
	/// </summary>
	public void filterCallback( int selectedId )
	{
		weapon_list_helper.scroll_list.is_enabled = true;
		if( selectedId == (int)_cur_filter_mode )
			return;
		
		_cur_filter_mode = (NwWeaponConfig.WeaponFilter)selectedId;
		createList();
		txt_filter.Text = NwWeaponConfig.getWeaponFilterList()[selectedId];
	}
	
	public void showSortList()
	{
		weapon_list_helper.scroll_list.is_enabled = false;
		string[] sort_list = TextManager.getArrText( "weapon_sort" );
		DropAndBoxManager.instance.setItems( sort_list, sortCallback, (int)_cur_sort_mode );
	}
	
	public void sortCallback( int selectedId )
	{
		weapon_list_helper.scroll_list.is_enabled = true;
		if( selectedId == (int)_cur_sort_mode )
			return;
		
		_cur_sort_mode = (NwWeaponConfig.WeaponSortMode)selectedId;
		createList();
		txt_sort.Text = NwWeaponConfig.getWeaponSortList()[selectedId];
	}
}
