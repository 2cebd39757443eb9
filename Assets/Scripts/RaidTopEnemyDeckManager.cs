/*
 * Shows the raid enemy's weapons on its turn cards: a weapon with priority p fills card p - 1,
 * counting right then left card for each turn, with its sprite picked by equipment area and
 * element; every card without a weapon is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidTopEnemyDeckManager : MonoBehaviour {
	[System.Serializable]
	public class EnemyTurnCard
	{
		public LHSpriteManager right_card;
		public LHSpriteManager left_card;
	}

	public EnemyTurnCard[] turn_datas;

	public void setData( NwSDataRaidEnemyWeapon[] weapons ) {
		// A null array leaves all cards as they were.
		if ( weapons == null ) {
			return;
		}

		Dictionary< int , NwSDataRaidEnemyWeapon > data = new Dictionary< int , NwSDataRaidEnemyWeapon >();

		foreach ( NwSDataRaidEnemyWeapon weapon in weapons ) {
			// Dictionary.Add throws if two weapons share a priority.
			data.Add( weapon.priority , weapon );
		}
		for ( int i = 0; i < this.turn_datas.Length * 2; i++ ) {
			int index = i / 2;
			LHSpriteManager card = i % 2 == 0 ? turn_datas[ index ].right_card : turn_datas[ index ].left_card;
			
			if ( data.ContainsKey( i + 1 ) ) {
				card.setAnim( (int)data[ i + 1 ].equipment_area , (int)data[ i + 1 ].element );
				card.renderer.enabled = true;
			} else {
				card.renderer.enabled = false;
			}
		}
	}
}
