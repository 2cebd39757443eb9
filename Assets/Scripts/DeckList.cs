/*
 * Shows the player's equipment decks as a horizontally snapping scroll list with a row of page
 * dots, and lets the player create, edit or delete a deck, or mark it as main or as PvP defense.
 * Deck data comes from the shared deck-list command. init reuses that command's cached data or
 * calls startConnect, whose success callback is setDeckData, which rebuilds the list items, the
 * dots and the stats panel. Delete, set-main and set-defense each show a result popup whose close
 * callback calls startConnect again, so the whole list is fetched again and rebuilt. _cur_index,
 * set by setDeckParam, selects the deck that the edit, delete, set and skill-list actions act on.
 */
using UnityEngine;
using System;

public class DeckList : SceneBoardBase
{
	public DeckHeader deck_header;
	
	public UIScrollList scroll_list;
	public GameObject deck_data;
	public GameObject deck_dot;
	
	NwEquipmentDeckList _cmd_deck_list;
	NwSDataEquipmentDeckList[] _deck_lists;
	NwDataRaidEnemyData _enemy_data;

	/// <summary>
	/// Spacing in local units between adjacent page dots; also used to centre the row of dots.
	/// </summary>
	float _deck_dot_size = 14f;
	/// <summary>
	/// Factor applied to the rank texture's pixel width and height when it is drawn.
	/// </summary>
	float _rank_text_scale = 0.7f;
	
	/// <summary>
	/// Optional callback run once at the end of the next setDeckData, then cleared.
	/// </summary>
	CmdSuccessCallBack _refresh_delegate;
	
	/// <summary>
	/// Id of the deck currently shown in the panel; the delete, set-main and set-defense commands
	/// send this id.
	/// </summary>
	long _cur_deck_id
	{
		get{ return _deck_lists[_cur_index].id; }
	}
	
	/// <summary>
	/// Clears any pending refresh callback, then builds from the command's cached data if present,
	/// otherwise requests it from the server.
	/// </summary>
	public void init()
	{
		_refresh_delegate = null;
		_cmd_deck_list = NetworkManager.instance.getNwEquipmentDeckList();
		if( _cmd_deck_list.getData() != null )
		{
			setDeckData();
		}
		else
		{
			startConnect();
		}
	}
	
	/// <summary>
	/// The callback is stored before the request so setDeckData can run it once the new data is
	/// shown; calling with no argument clears any earlier one.
	/// </summary>
	public void startConnect( CmdSuccessCallBack refreshDelegate = null )
	{
		_refresh_delegate = refreshDelegate;
		
		_cmd_deck_list = NetworkManager.instance.getNwEquipmentDeckList();
		// Success rebuilds the screen through setDeckData; failure only shows the error popup.
		_cmd_deck_list.setCallBack( new CmdSuccessCallBack(
		setDeckData ), new CmdFailedCallBack( errorConenct ) );
		_cmd_deck_list.execCmd();
	}
	
	public void setDeckData()
	{
		// Snapping is off while the list is rebuilt so snap events raised by clearing, inserting
		// and scrolling do not update the panel from half-built data; it is turned back on near
		// the end.
		_enable_snap = false;
		_deck_lists = _cmd_deck_list.getData().equipment_decks;
		int max_equipment_cost = _cmd_deck_list.getData().max_equipment_cost;
		deck_header.EquipmentMaxCost = max_equipment_cost;
		
		scroll_list.ClearList( true );
		
		// A null deck array is treated as a negotiation error; the list was already cleared, so
		// the screen stays empty.
		if( _deck_lists == null )
		{
			AssertManager.instance.setAssertType( AssertManager.AssertType.NEGOTIATION_ERROR );
			return;
		}
		
		int deck_Num = _deck_lists.Length;
		// Array index of the deck flagged default; stays -1 when no deck is flagged.
		int mainPos = -1;
		for( int i = 0; i < deck_Num; ++i )
		{
			GameObject deck_data_instance = Instantiate( deck_data ) as GameObject;
			DeckDataContainer deck_data_container = deck_data_instance.GetComponent<DeckDataContainer>();
			
			// create turndata
			DeckTurnData[] turn_data = new DeckTurnData[5];
			for( int j = 0; j < 5; ++j )
				turn_data[j] = new DeckTurnData();
			
			// setdata
			int weaponNum = _deck_lists[i].weapons.Length;
			for( int j = 0; j < weaponNum; j++ )
			{
				NwDataWeaponData weapon_data = _deck_lists[i].weapons[j];
				// Five turns of two slots each: priority p goes to turn (p-1)/2, slot (p-1)%2.
				// Priority 4 gives turn 1, slot 1; priority 7 gives turn 3, slot 0.
				int turn_idx = (weapon_data.priority - 1) / 2;
				int weapon_line_idx = (weapon_data.priority - 1) % 2;
				turn_data[turn_idx].weapon_id[weapon_line_idx] = weapon_data.weapon_id;
				turn_data[turn_idx].weapon_version[weapon_line_idx] = weapon_data.image_version;				
				// Attack and defense are summed over both weapons of a turn.
				turn_data[turn_idx].attack_point += weapon_data.attack_point;
				turn_data[turn_idx].defense_point += weapon_data.defense_point;
			}
			
			UIListItemContainer container = deck_data_instance.GetComponent<UIListItemContainer>();
			// The deck id is stored on the list item so delegateItemSnapped can map a snapped item
			// back to its deck.
			container.Data = _deck_lists[i].id;
			if(_deck_lists[i].default_flag)
			{
				// The default deck is inserted at position 0 so it appears first, and the others
				// are appended in server order. List order can therefore differ from _deck_lists
				// order, which is why snapping looks decks up by id rather than by position.
				scroll_list.InsertItem( container, 0 );
				GlobalHelper.SetLayerRecursively(container.gameObject, "3D");
				mainPos = i;
			}
			else
			{
				scroll_list.AddItem( deck_data_instance );
				GlobalHelper.SetLayerRecursively(deck_data_instance, "3D");
			}
            deck_data_instance.GetComponent<UIListItemContainer>().UpdateCamera();
			
			deck_data_container.setCardSprite( turn_data );
		}
		
		if( deck_Num >= 1 )
		{
			scroll_list.AddItemSnappedDelegate( new UIScrollList.ItemSnappedDelegate( delegateItemSnapped ) );
		}
		
		// Scrolling is enabled only with more than one deck, and the create button only while the
		// deck count is below the configured maximum.
		scroll_list.controlIsEnabled = ( deck_Num > 1 );
		btn_create.setActive( deck_Num < NetworkManager.instance.getNwConfiguration().getData().max_equipment_set_count );
		
		// Old dots are destroyed before new ones are built so the dot count matches the rebuilt
		// list.
		deckDotRelease();
		deckDotSetting( deck_Num );
		// Scrolls to the first item, which is the default deck when one exists, matching the
		// mainPos shown in the panel.
		scroll_list.ScrollListTo( 0f );
		scroll_list.RepositionItems();
		
		setDeckParam( mainPos );
		
		_enable_snap = true;
		
		// Runs only after the list, dots and panel are ready; cleared so it fires once.
		if( _refresh_delegate != null )
		{
			_refresh_delegate();
			_refresh_delegate = null;
		}
	}
	
	/// <summary>
	/// Creates count dots under scroll_dot, spaced _deck_dot_size apart and centred on px, which is
	/// this object's world x plus 160. With 3 dots the offset is 14 × 2 / 2 = 14, so the dots sit
	/// at px - 14, px and px + 14. The first dot is then highlighted.
	/// </summary>
	void deckDotSetting( int count )
	{
		_deck_dot_obj = new GameObject[ count ];
		float offset_x = _deck_dot_size *( count - 1 ) / 2f;
		
		for( int i = 0; i < count; ++i )
		{
			_deck_dot_obj[i] = Instantiate( deck_dot ) as GameObject;
			_deck_dot_obj[i].transform.parent = scroll_dot.transform;
			float px = transform.position.x + 160;
			Vector3 origPos = _deck_dot_obj[i].transform.position;
			_deck_dot_obj[i].transform.localPosition = new Vector3( px + _deck_dot_size * i - offset_x ,origPos.y, origPos.z);
		}
		
		setDeckDotActive( 0 );
	}
	
	/// <summary>
	/// Destroys every dot and clears the array; does nothing when no dots exist.
	/// </summary>
	void deckDotRelease()
	{
		if( _deck_dot_obj != null )
		{
			for( int i = 0; i < _deck_dot_obj.Length; ++i )
			{
				Destroy( _deck_dot_obj[i] );
			}
			_deck_dot_obj = null;
		}
	}

	/// <summary>
	/// Every failed command in this class ends here: a single-button connection error popup, with
	/// no retry and no state change.
	/// </summary>
	public void errorConenct( NetworkManager.NetworkError error )
	{
		PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( "connect_error_parse" ) );
	}
	
	public void createDeck()
	{
		deck_header.startCreate();
	}
	
	void cbDeckCreateLoadWait()
	{
		deck_header.startCreate();
	}
	
	/// <summary>
	/// Hands the selected deck's data to the header to enter edit mode.
	/// </summary>
	public void editDeck()
	{
		deck_header.changeDeckEdit( _deck_lists[_cur_index] );
	}
	
	public void deleteDeck()
	{
		NwEquipmentDeckDelete deck_delete = NetworkManager.instance.getNwEquipmentDeckDelete();
		deck_delete.setCallBack( new CmdSuccessCallBack( successDeleteDeck ), new CmdFailedCallBack( errorConenct) );
		deck_delete.execCmd( _cur_deck_id );
	}

	/// <summary>
	/// Once the popup is dismissed, the deck list is fetched again and rebuilt.
	/// </summary>
	void successDeleteDeck()
	{
		PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( "deck_delete_result" ) );
		PopUpWindowManager.Instance.setCallback( new DefaultCallback( successRefreshConnect ), null );
	}
	
	void successRefreshConnect()
	{
		startConnect();
	}
	
	public void setMainDeck()
	{
		NwEquipmentSetDefault deck_set = NetworkManager.instance.getNwEquipmentSetDefault();
		deck_set.setCallBack( new CmdSuccessCallBack( successSetMain ), new CmdFailedCallBack( errorConenct) );
		deck_set.execCmd( _cur_deck_id );
	}
	
	void successSetMain()
	{
		PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( "deck_set_main_result" ) );
		PopUpWindowManager.Instance.setCallback( new DefaultCallback( successRefreshConnect ), null );
	}
	
	public void setDefenseDeck()
	{
		NwEquipmentSetDefense deck_set = NetworkManager.instance.getNwEquipmentSetDefense();
		deck_set.setCallBack( new CmdSuccessCallBack( successSetDefense ), new CmdFailedCallBack( errorConenct) );
		deck_set.execCmd( _cur_deck_id );
	}
	
	void successSetDefense()
	{
		PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( "deck_set_defense_result" ) );
		PopUpWindowManager.Instance.setCallback( new DefaultCallback( successRefreshConnect ), null );
	}
	
	/// <summary>
	/// Reorders the selected deck's weapons into a ten-slot array indexed by priority - 1, so slot
	/// order is turn order and slots with no weapon stay null. A weapon with priority 3 lands in
	/// slot 2, the first slot of the second turn.
	/// </summary>
	public void showSkillList()
	{
		int weapon_count = _deck_lists[_cur_index].weapons.Length;
		NwDataWeaponData[] weapons = _deck_lists[_cur_index].weapons;
		NwDataWeaponData[] sort_weapon_list = new NwDataWeaponData[10];
		
		for( int i = 0; i < weapon_count; ++i )
		{
			sort_weapon_list[weapons[i].priority - 1] = weapons[i];
		}
		
		deck_header.showDeckSkillList( sort_weapon_list );
	}

	/// <summary>
	/// _enable_snap gates delegateItemSnapped during setDeckData; _cur_deck_scroll_idx is the
	/// snapped item's position in the scroll list, which drives the dots.
	/// </summary>
	bool _enable_snap = false;
	int _cur_deck_scroll_idx = 0;
	public void delegateItemSnapped( IUIListObject lObj )
	{
		if( !_enable_snap )
		{
			return;
		}
		
		_cur_deck_scroll_idx = lObj.Index;
		
		int snapped_deck_index = -1;
		// Finds the deck whose id matches the id stored on the item; if none matches, the index
		// stays -1.
		for( int i = 0; i < _deck_lists.Length; i++ )
		{
			// The stored id is parsed from its string form as a 32-bit int, then compared with the
			// deck's long id.
			if( _deck_lists[i].id == Int32.Parse( lObj.Data.ToString() ) )
			{
				snapped_deck_index = i;
				break;
			}
		}
		
		setDeckParam( snapped_deck_index );
		// The dots follow list position, not the deck array index.
		setDeckDotActive( _cur_deck_scroll_idx );
	}
	
	int _cur_index = 0;
	/// <summary>
	/// Makes index the current deck and fills the panel: attack, defense, cost as total/max, rank
	/// texture and speed rank. The main and defense marks reflect the flags, and each set button is
	/// hidden when the deck already has that role. Delete is offered only for a deck that is
	/// neither main nor defense.
	/// </summary>
	void setDeckParam( int index )
	{
		_cur_index = index;
		txt_attack.Text = _deck_lists[index].total_attack_point.ToString();
		txt_defense.Text = _deck_lists[index].total_defense_point.ToString();
		txt_cost.Text = _deck_lists[index].total_equipment_cost.ToString()
			+ "/" + _cmd_deck_list.getData().max_equipment_cost.ToString();
		
		Texture2D rank_text = RankTextureManager.GetTextureSmall( _deck_lists[index].grade );
		txt_rank.SetTexture( rank_text,
			rank_text.width * _rank_text_scale,
			rank_text.height * _rank_text_scale );
		
		txt_speed.Text = _deck_lists[index].speed_rank;
		
		mark_main.renderer.enabled = _deck_lists[index].default_flag;
		btn_set_main.SetActive( ! _deck_lists[index].default_flag );
		
		bool delete_sw = ! _deck_lists[index].default_flag
			&& ! _deck_lists[index].pvp_defense_flag;
		btn_delete.setActive( delete_sw );
		
		btn_set_defense.SetActive( ! _deck_lists[index].pvp_defense_flag );
		mark_defense.renderer.enabled = _deck_lists[index].pvp_defense_flag;
	}
	
	/// <summary>
	/// Resets every dot to frame 0, then plays frame 1 on dot idx unless idx is -1. The left cursor
	/// shows when a dot precedes idx and the right when one follows; with 3 dots and idx 2, only
	/// the left cursor shows.
	/// </summary>
	void setDeckDotActive( int idx )
	{
		for( int i = 0; i < _deck_dot_obj.Length; i++ )
		{			
			((AutoSpriteBase)_deck_dot_obj[i].GetComponent<LHSpriteManager>()).PlayAnim( 0, 0 );
		}
		if( idx != -1 )
			((AutoSpriteBase)_deck_dot_obj[idx].GetComponent<LHSpriteManager>()).PlayAnim( 0, 1 );
		
		cursor_left.renderer.enabled = (idx > 0);
		cursor_right.renderer.enabled = (idx < _deck_dot_obj.Length - 1);
	}
	public SpriteText txt_attack;
	public SpriteText txt_defense;
	public SpriteText txt_cost;
	public LHSimpleSprite txt_rank;
	public LHSpriteManager mark_main;
	public LHSpriteManager mark_defense;
	
	public GameObject btn_set_main;
	public LHButton btn_create;
	public LHButton btn_delete;
	
	public GameObject scroll_dot;
	
	public GameObject cursor_left;
	public GameObject cursor_right;
	public SpriteText txt_speed;
	public GameObject btn_set_defense;
	GameObject[] _deck_dot_obj;
}
