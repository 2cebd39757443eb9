/*
 * Holds one gacha draw's result: the gacha record and the adventurers and weapons obtained. Each
 * is optional and null when its key is missing. getHighRarity reports the best weapon rarity.
 */
using UnityEngine;
using System.Collections;

public class NwDataGachaAction
{
  public NwSDataGacha gacha;
  public NwSDataJobInfo[] avatars;
  public NwDataWeaponData[] weapons;

  public NwDataGachaAction( Hashtable result )
  {
    if( result.ContainsKey("gacha") ) {
      this.gacha = new NwSDataGacha( result[ "gacha" ] as Hashtable );
    } else {
      this.gacha   = null;
    }

    // A present but empty list gives a zero-length array, not null.
    if( result.ContainsKey("getJobAvatar") ) {
      ArrayList jobs  = result[ "getJobAvatar" ] as ArrayList;
      int jobNum = jobs.Count;
      this.avatars   = new NwSDataJobInfo[ jobNum ];
      for( int j = 0; j < jobNum; ++j ){
        this.avatars[ j ] = new NwSDataJobInfo( jobs[ j ] as Hashtable );
      }
    } else {
      this.avatars   = null;
    }

    if( result.ContainsKey("weapons") ) {
      ArrayList weps  = result[ "weapons" ] as ArrayList;
      int wepNum = weps.Count;
      this.weapons = new NwDataWeaponData[ wepNum ];
      for( int w = 0; w < wepNum; ++w ){
        this.weapons[ w ] = new NwDataWeaponData( weps[ w ] as Hashtable );
      }
    } else {
      this.weapons = null;
    }

  }

  public int getHighRarity()
  {
    // Returns -1 when weapons is null or empty. Otherwise it returns the largest rarity; e.g.
    // rarities 3, 5, 4 give 5.
    int ret = -1;
    if( this.weapons == null ) {
      return ret;
    }
    foreach(NwDataWeaponData wp in this.weapons) {
      if( ret < wp.rarity ) {
        ret = wp.rarity;
      }
    }
    return ret;
  }
}
