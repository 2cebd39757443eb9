/*
 * Parses a recommended deck: its attack, defense and cost totals, rank, speed rank and weapon
 * list.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 装備 - 推薦装備のデータ
/// </summary>
[AddComponentMenu("")]
public class NwDataEquipmentDeckRecommend
{

  public int total_attack_point;
  public int total_defense_point;
  public int total_equipment_cost;
  public int total_slot_count;
  public string       grade;
  public string       speed_rank;
  public NwDataWeaponData[]   weapons;

  
  /// <summary>
  /// データ生成
  /// </summary>
  public NwDataEquipmentDeckRecommend( Hashtable result )
  {
    // All five scalar keys are required, and the three totals must be integer text.
    this.total_attack_point         = int.Parse( result[ "totalAttackPoint" ].ToString() );
    this.total_defense_point        = int.Parse( result[ "totalDefensePoint" ].ToString() );
    this.total_equipment_cost       = int.Parse( result[ "totalEquipmentCost" ].ToString() );
    this.grade                      =            result[ "grade" ].ToString();
    // The speed rank comes from "equipmentSetSpeedRank" and is kept as text.
    this.speed_rank                 =            result[ "equipmentSetSpeedRank" ].ToString();

    // "weapons" must be present as an array; an empty one leaves weapons null.
    setWeaponData( result[ "weapons"]                   as ArrayList );
  }

  private void setWeaponData( ArrayList list )
  {
    int num = list.Count;

    if( num > 0 ){
      weapons = new NwDataWeaponData[num];
      for( int i = 0; i < num; ++i ){
        weapons[ i ] = new NwDataWeaponData( list[ i ] as Hashtable );
      }
    } else { weapons = null; }
  }
}
