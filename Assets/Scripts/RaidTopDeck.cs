/*
 * Shows one player deck as pairs of weapon cards: weapon priority p goes to turn (p - 1) / 2, on
 * the right card when p is odd and the left when even. For example, priority 3 goes to turn 1
 * right and 4 to turn 1 left. setData must run first, since setActive walks _weapons and _cards in
 * parallel.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidTopDeck : MonoBehaviour {
	[System.Serializable]
	public class PlayerTurnCard
	{
		public LHSimpleSprite left_card;
		public LHSimpleSprite right_card;
	}

	public UIListItemContainer item_container;
	public PlayerTurnCard[] turn_datas;
	public Vector2 card_size;

	private NwDataWeaponData[] _weapons;
	/// <summary>
	/// Kept aligned with _weapons by index, holding null where a weapon's priority has no card
	/// slot.
	/// </summary>
	private List< LHSimpleSprite > _cards = new List< LHSimpleSprite >();

	public void setData( NwDataWeaponData[] weapons ) {
		this._weapons = weapons;
		for ( int i = 0; i < weapons.Length; i++ ) {
			// Priorities beyond two per turn get a null placeholder so the indexes still line up.
			if ( weapons[ i ].priority > turn_datas.Length * 2 ) {
				this._cards.Add( null );
				continue;
			}

			int index = ( weapons[ i ].priority - 1 ) / 2;
			LHSimpleSprite card = weapons[ i ].priority % 2 == 1 ? turn_datas[ index ].right_card : turn_datas[ index ].left_card;

			AssetBundleManager.instance.loadTexture( AssetType.WEAPON_TEXTURE , weapons[ i ].weapon_id , weapons[ i ].image_version , this.gameObject , ( tex )=> {
				card.SetTexture( tex , card_size.x , card_size.y );
			});

			this._cards.Add( card );
		}
	}

	public void setActive() {
		for ( int i = 0; i < _weapons.Length; i++ ) {
			// Only cards for weapons flagged as an enemy weak point have their animation
			// restarted.
			if ( _cards[ i ] != null && _weapons[ i ].enemy_weak_point_flag ) {
				Animation anim = _cards[ i ].gameObject.GetComponent< Animation >();
				anim.enabled = false;
				anim.enabled = true;
				_cards[ i ].gameObject.GetComponent< Animation >().Play();
			}
		}
	}
}
