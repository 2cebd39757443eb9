/*
 * Presents the player's equipment decks as a horizontal scroll list with default decks moved to
 * the front. It keeps the rank picture, attack, defence, speed, badges and side arrows in step
 * with the centred deck. _deck_indexes maps each list position to its index in _equipments, and
 * select_deck reads through it using _selected_index. LateUpdate derives the centred position from
 * the scroll position each frame. The deck button stores the selected index so the selection is
 * restored when setData runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidTopDeckManager : MonoBehaviour {
	public UIScrollList scroll_list;
	public RaidTopDeck base_deck;
	public DeckSkillListWindow skill_window;
	public LHSpriteManager arrow_left;
	public LHSpriteManager arrow_right;
	public LHSimpleSprite rank_text;
	public LHText atk_text;
	public LHText def_text;
	public LHText spd_text;
	public LHSpriteManager badge_main;
	public LHSpriteManager badge_deffence;

	public NwSDataEquipmentDeckList select_deck {
		get {
			return this._equipments[ this._deck_indexes[ this._selected_index ] ];
		}
	}

	private List< RaidTopDeck > _decks = new List< RaidTopDeck >();
	private NwSDataEquipmentDeckList[] _equipments;
	/// <summary>
	/// List position to _equipments index; it departs from identity only because default decks are
	/// inserted at the front.
	/// </summary>
	private List< int > _deck_indexes = new List< int >();
	private int _list_num;

	/// <summary>
	/// Scroll-position distance between adjacent items, 1 / (count - 1); set only with more than
	/// one deck.
	/// </summary>
	private float _item_space;
	private int _selected_index;

	private float _rank_text_scale = 0.5f;

	public void LateUpdate() {
		if ( _equipments == null || _list_num <= 1  ) {
			return;
		}
		
		// Example: 5 decks give a spacing of 0.25, so a scroll position of 0.6 gives 2.4, which
		// rounds to position 2 and is clamped to 0..4.
		int new_index = Mathf.Clamp( (int)Mathf.Round( this.scroll_list.ScrollPosition / this._item_space ) , 0 , this._list_num - 1 );
		if ( _selected_index != new_index ) {
			_selected_index = new_index;
			_setText( new_index );
			_setArrow();
		}
	}

	public void setData( NwSDataEquipmentDeckList[] equipments ) {
		_equipments = equipments;
		_list_num = _equipments.Length;
		this.scroll_list.ClearList( true );
		
		this._deck_indexes.Clear();
		this._decks.Clear();

		for ( int i = 0; i < _list_num; i++ ) {
			RaidTopDeck newDeck = Instantiate( base_deck ) as RaidTopDeck;
			newDeck.setData( _equipments[ i ].weapons );

			if ( !this._equipments[ i ].default_flag ) {
				this.scroll_list.AddItem( newDeck.item_container );
				this._deck_indexes.Add( i );
				this._decks.Add( newDeck );
			} else {
				// A default deck is inserted at the front; if several are flagged, the later one
				// ends up first.
				this.scroll_list.InsertItem( newDeck.item_container , 0 );
				this._deck_indexes.Insert( 0 , i );
				this._decks.Insert( 0 , newDeck );
			}
		}

		this.scroll_list.controlIsEnabled = this._list_num > 1;

		if ( this._list_num > 1 ) {
			this._item_space = 1.0f / ( this._list_num - 1 );
		}
		this._setArrow();

		// A non-negative cur_deck_index is an _equipments index stored by cb_pushDeck; it is
		// mapped back to a list position, used once and reset to -1.
		if ( NwWeaponConfig.cur_deck_index >= 0 ) {
			this._selected_index = this._getIndex( NwWeaponConfig.cur_deck_index );

			if ( this._list_num > 1 ) {
				this.scroll_list.ScrollToItem( this._selected_index , 0 );
			}
			this._setText( this._selected_index );
			this._setArrow();
			NwWeaponConfig.cur_deck_index = -1;
		} else {
			this._setText( 0 );
		}
	}

	private void _setText( int index ) {
		Texture2D text = RankTextureManager.GetTextureSmall( select_deck.grade );
		// The small rank texture is drawn at half its pixel size.
		this.rank_text.SetTexture( text , text.width * this._rank_text_scale , text.height * this._rank_text_scale );
		this.atk_text.setTextValue( this.select_deck.total_attack_point.ToString() );
		this.def_text.setTextValue( this.select_deck.total_defense_point.ToString() );
		this.spd_text.setTextValue( this.select_deck.speed_rank );
		this.badge_main.renderer.enabled = this.select_deck.default_flag;
		this.badge_deffence.renderer.enabled = this.select_deck.pvp_defense_flag;

		this._decks[ index ].setActive();
	}

	/// <summary>
	/// Returns the list position holding that _equipments index, or 0 when none matches.
	/// </summary>
	private int _getIndex( int deckId ) {
		int result = 0;

		for ( int i = 0; i < this._list_num; i++ ) {
			if ( this._deck_indexes[ i ] == deckId ) {
				result = i;
				break;
			}
		}
		return result;
	}

	private void _setArrow() {
		this.arrow_left.renderer.enabled = this._selected_index > 0;
		this.arrow_right.renderer.enabled = this._selected_index < this._list_num - 1;
	}

	protected void cb_pushSkill() {
		DeckSkillListWindow skillWindow = Instantiate( skill_window ) as DeckSkillListWindow;
		
		int weaponLen = this.select_deck.weapons.Length;
		NwDataWeaponData[] weaponsSorted = this.select_deck.weapons;
		// Ten slots indexed by priority - 1; positions with no weapon stay null.
		NwDataWeaponData[] weapons = new NwDataWeaponData[ 10 ];
		for ( int i = 0; i < weaponLen; i++ ) {
			weapons[ weaponsSorted[ i ].priority - 1 ] = weaponsSorted[ i ];
		}
		
		skillWindow.setData( weapons );
		skillWindow.inAnim();
	}

	protected void cb_pushDeck() {
		NwWeaponConfig.cur_deck_index = this._deck_indexes[ this._selected_index ];

		// The current scene name decides which origin flag is set; any scene other than RaidTop
		// and QuestBoss counts as PvP.
		if ( Application.loadedLevelName == "RaidTop" ) {
			UserData.is_from_raid_deck = true;
		} else if ( Application.loadedLevelName == "QuestBoss" ) {
			UserData.is_from_boss_deck = true;
		} else {
			UserData.is_from_pvp_deck = true;
		}

		LoadEffectManager.instance.create( ()=> {
			SceneManager.instance.load( "Deck" );
		});
	}
}
