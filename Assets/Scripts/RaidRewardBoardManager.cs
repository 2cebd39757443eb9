/*
 * Fills a reward board with up to two raid treasures, either on the battle result screen through
 * setResult or on the raid top screen through setTop. setTop also shows a confirm button that
 * calls a stored callback. Both entry points size the sliced board and place the caution text from
 * their own Layout, then _setTreasureData picks one of three arrangements by treasure count. Slots
 * 0 and 1 are indexed across frame_board, label_texts, name_texts and item_sprites, so those
 * arrays need at least two entries.
 */
using UnityEngine;

public class RaidRewardBoardManager : MonoBehaviour {

	public DefaultCallback _delegate;
	public LHSpriteManager board;
	public Layout result_layout;
	public Layout top_layout;
	public GameObject button_confirm;
	public Vector3 single_pos;
	public Vector3[] multiple_pos;
	public LHSpriteManager[] frame_board;
	public LHSpriteManager[] name_board;
	public SpriteText[] label_texts;
	public LHText[] name_texts;
	public LHSimpleSprite[] item_sprites;
	public Vector2 weapon_size;
	public Vector2 item_size;
	public LHText caution_text;
	public Color disabled_label_color;
	public Color disabled_label_text_color;
	public Color disabled_name_text_color;

	/// <summary>
	/// Board size and caution text position for one of the two screens.
	/// </summary>
	[System.Serializable]
	public class Layout
	{
		public Vector2 board_size;
		public Vector3 caution_pos;
	}

	public void Awake() {
		this.button_confirm.SetActive( false );
	}

	public void setResult( NwSDataRaidActionTreasure[] treasures ) {
		this.board.SetSlicedSize( result_layout.board_size.x , result_layout.board_size.y );
		this.caution_text.transform.localPosition = result_layout.caution_pos;
		_setTreasureData( treasures );
	}

	public void setTop( NwSDataRaidActionTreasure[] treasures , DefaultCallback del ) {
		this._delegate = del;
		this.button_confirm.SetActive( true );
		this.board.SetSlicedSize( top_layout.board_size.x , top_layout.board_size.y );
		this.caution_text.transform.localPosition = top_layout.caution_pos;
		_setTreasureData( treasures );
	}

	private void _setTreasureData( NwSDataRaidActionTreasure[] treasures ) {
		// A null array counts as zero treasures.
		int length = treasures == null ? 0 : treasures.Length;

		switch( length ) {
		case 0:
			this._setNonActive();
			break;
		case 1:
			this._setSingle( treasures[ 0 ] );
			break;
		case 2:
			this._setMulti( treasures );
			break;
		// More than two treasures gets the same disabled board as none.
		default:
			this._setNonActive();
			break;
		}
	}

	/// <summary>
	/// Greys out slot 0 and centres it at single_pos with the destroy reward label, removes its
	/// item picture, and removes slot 1 entirely.
	/// </summary>
	private void _setNonActive() {
		this.frame_board[ 0 ].transform.localPosition = single_pos;

		this.frame_board[ 0 ].SetMulColor( disabled_label_color );
		this.name_board[ 0 ].SetMulColor( disabled_label_color );
		this.label_texts[ 0 ].SetColor( disabled_label_text_color );
		this.name_texts[ 0 ].setTextColor( disabled_name_text_color );

		this.label_texts[ 0 ].Text = TextManager.getText( "raid_result_reward_destroy" );
		Destroy( this.item_sprites[ 0 ].gameObject );
		Destroy( this.frame_board[ 1 ].gameObject );
	}

	private void _setSingle( NwSDataRaidActionTreasure treasure ) {
		this._setData( 0 , treasure );
		this.frame_board[ 0 ].transform.localPosition = single_pos;
		Destroy( this.frame_board[ 1 ].gameObject );
	}
	
	private void _setMulti( NwSDataRaidActionTreasure[] treasures ) {
		this._setData( 0 , treasures[ 0 ] );
		this._setData( 1 , treasures[ 1 ] );
		this.frame_board[ 0 ].transform.localPosition = multiple_pos[ 0 ];
		this.frame_board[ 1 ].transform.localPosition = multiple_pos[ 1 ];
	}

	private void _setData( int index , NwSDataRaidActionTreasure treasure ) {
		// Unmatched kinds keep the item bundle type with a zero display size.
		AssetType _type = AssetType.RAID_ITEM_PICTURE;
		Vector2 size = Vector2.zero;
		switch ( treasure.kind ) {
		case NwItemConfig.ItemKind.ITEM:
			_type = AssetType.RAID_ITEM_PICTURE;
			size = item_size;
			break;
		case NwItemConfig.ItemKind.RAID_HELMET:
			_type = AssetType.RAID_RECRUIT_PICTURE;
			size = item_size;
			break;
		case NwItemConfig.ItemKind.WEAPON:
			_type = AssetType.WEAPON_TEXTURE;
			size = weapon_size;
			break;
		default:
			break;
		}

		// An unmatched reason leaves the label text as it was.
		switch ( treasure.reason_kind ) {
		case NwEnemyConfig.ReasonStatus.DESTROY:
			label_texts[ index ].Text = TextManager.getText( "raid_result_reward_destroy" );
			break;
		case NwEnemyConfig.ReasonStatus.FIRST:
			label_texts[ index ].Text = TextManager.getText( "raid_result_reward_fast" );
			break;
		case NwEnemyConfig.ReasonStatus.MVP:
			label_texts[ index ].Text = TextManager.getText( "raid_result_reward_mvp" );
			break;
		default:
			break;
		}

		if ( treasure.count <= 1 ) {
			name_texts[ index ].setTextValue( treasure.name );
		} else {
			// The format text receives the name as {0} and the count as {1}.
			name_texts[ index ].setTextValue( string.Format( TextManager.getText( "raid_reward_multi_item" ) , treasure.name , treasure.count ) );
		}

		// Loaded asynchronously; the callback captures this slot's index and size, so each picture
		// lands in its own slot whenever it arrives.
		AssetBundleManager.instance.loadTexture( _type ,  treasure.id , treasure.image_version , this.gameObject , ( tex )=> {
			item_sprites[ index ].SetTexture( tex , size.x , size.y );
		});
	}

	/// <summary>
	/// Handler for the confirm button shown by setTop; does nothing when no callback was given.
	/// </summary>
	protected void cb_pushConfirm() {
		if ( this._delegate != null ) {
			this._delegate();
		}
	}
}
