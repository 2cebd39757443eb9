/*
 * Parses one equipment deck: its id, default flag, cost cap, attack, defense and cost totals, rank
 * and time strings, and its weapon and skill lists.
 */
using UnityEngine;
using System.Collections;

public class NwDataEquipmentDeckData
{
  public long                       id;

  public bool                       default_flag;
  public int                        maxEquipmentCost;

  public int                        total_attack_point;
  public int                        total_defense_point;
  public int                        total_equipment_cost;

  public string                     grade;
  public string                     used_time;
  public string                     changed_time;

  public NwDataWeaponData[]         weapons;
  public NwSDataSkill[]             skills;


  public NwDataEquipmentDeckData( Hashtable result )
  {
    this.id                   = long.Parse( result[ "id" ].ToString() );

    // A missing "defaultFlag" falls back to NwConfig.PARAM_NONE_BOOL. Every other scalar key must
    // be present.
    this.default_flag         = result.ContainsKey( "defaultFlag" ) ? bool.Parse( result[ "defaultFlag" ].ToString() )  : NwConfig.PARAM_NONE_BOOL;
    this.maxEquipmentCost     = int.Parse(  result[ "maxEquipmentCost"  ].ToString() );

    this.total_attack_point   = int.Parse(  result[ "totalAttackPoint"  ].ToString() );
    this.total_defense_point  = int.Parse(  result[ "totalDefensePoint" ].ToString() );
    this.total_equipment_cost = int.Parse(  result[ "totalEquipmentCost"].ToString() );

    // The rank and both times stay as raw strings; no date parsing happens here.
    this.grade                =             result[ "grade"             ].ToString();
    this.used_time            =             result[ "usedTime"          ].ToString();
    this.changed_time         =             result[ "changedTime"       ].ToString();

    // A missing key gives null, but a present empty list gives a zero-length array, so callers see
    // two different empty states.
    if( result.ContainsKey( "weapons" )) {
      setWeaponData( result[ "weapons" ] as ArrayList );
    } else {
      this.weapons            = null;
    }

    if( result.ContainsKey( "skills" )) {
      setSkillData( result[ "skills" ] as ArrayList );
    } else {
      this.skills             = null;
    }
    // Logs the rank on every construction.
    LHDebug.Log("Set Deck Rank  [" + grade + "]" );
  }

  private void setWeaponData( ArrayList data )
  {
    // The array keeps the server's order, one element per entry.
    int num = data.Count;
    this.weapons = new NwDataWeaponData[num];
    for( int i = 0; i < num; ++i ){
      this.weapons[ i ] = new NwDataWeaponData( data[ i ] as Hashtable );
    }
  }

  private void setSkillData( ArrayList data )
  {
    int num = data.Count;
    this.skills = new NwSDataSkill[num];
    for( int i = 0; i < num; ++i ){
      this.skills[ i ] = new NwSDataSkill( data[ i ] as Hashtable );
    }
  }

}
