/*
 * Holds the deck cost cap and a summary for each saved equipment set, built from the
 * "equipmentSets" array.
 */
using UnityEngine;
using System.Collections;

public class NwDataEquipmentDeckList
{

  public int max_equipment_cost;
  // 装備デッキリスト
  public NwSDataEquipmentDeckList[]  equipment_decks;


  // ==============================================================
  //  データクラス生成
  // ==============================================================
  public NwDataEquipmentDeckList( Hashtable result )
  {
    this.max_equipment_cost   = int.Parse(  result[ "maxEquipmentCost" ].ToString() );
    
    ArrayList ret = result[ "equipmentSets" ] as ArrayList; 
    int num = ret.Count;

    // An empty list is stored as null, so readers should check for null rather than a zero Length.
    if( num > 0 ){
      this.equipment_decks = new NwSDataEquipmentDeckList[num];
      for( int i = 0; i < num; ++i ){
        this.equipment_decks[i] = new NwSDataEquipmentDeckList( ret[ i ] as Hashtable );
      }
    } else { 
      this.equipment_decks = null; 
    }
  }
}
