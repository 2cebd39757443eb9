/*
 * Splits the continent list into normal and event dungeons and tracks one selected continent.
 * cur_continent is null after construction until searchDefault or searchData picks one. Both
 * searches check defaults before events.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 大陸データクラス
/// </summary>
public class NwDataContinentList
{

  public NwSDataContinent[]   defaults;     // 通常ダンジョン

  public NwSDataContinent[]   events;       // イベントダンジョン

  public NwSDataContinent     cur_continent; // 現在の大陸

  public bool is_default;

  /// <summary>
  /// データ生成
  /// </summary>
  public NwDataContinentList( Hashtable result )
  {
    // ステータス
    ArrayList ret =     result[ "defaults" ]  as ArrayList;

    int num = ret.Count;
    this.defaults = new NwSDataContinent[ num ];
    for( int i = 0; i < num; ++i ){
      defaults[ i ] = new NwSDataContinent( ret[ i ] as Hashtable );
    }

    // events ends up null both when the key is missing and when its list is empty, so callers
    // should test for null, not Length.
    if( result.ContainsKey( "events" ) ){
      ArrayList evet = result[ "events" ]  as ArrayList;
      int evNum = evet.Count;
      if( evNum > 0 ){
        events = new NwSDataContinent[ evNum ];
        for( int i = 0; i < evNum; ++i ){
          events[ i ] = new NwSDataContinent( evet[ i ] as Hashtable );
        }
      } else {
        events = null;
      }
    } else {
      events = null;
    }

    this.cur_continent = null;
  }

  public void searchDefault()
  {
    foreach ( NwSDataContinent d in defaults ){
      if( d.default_flag ){
        this.is_default   = true;
        this.cur_continent = d;
        return;
      }
    }

    // If no normal continent is flagged and there are no events, the selection is cleared. If
    // events exist but none is flagged, cur_continent and is_default keep their earlier values.
    if( events == null )
    { 
      this.cur_continent = null;
      return;
    }

    foreach ( NwSDataContinent d in events ){
      if( d.default_flag ){
        this.is_default   = false;
        this.cur_continent = d;
        return;
      }
    }

    return;
  }

  public void searchData( long continentId )
  {
    foreach ( NwSDataContinent d in defaults ){
      if( d.id == continentId ){
        this.is_default   = true;
        this.cur_continent = d;
        return;
      }
    }

    // An id found nowhere leaves the previous selection and is_default unchanged.
    if( events == null )
    { 
      return;
    }

    foreach ( NwSDataContinent d in events ){
      if( d.id == continentId ){
        this.is_default   = false;
        this.cur_continent = d;
        return;
      }
    }

    return;
  } 
}
