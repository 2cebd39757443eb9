/*
 * Parses one area's quest details: the area's identity and levels, stamp progress, stamp
 * materials, stamp-completion rewards and the sub-quest list. Every key except "storyExistFlag" is
 * required. Each list helper turns an empty list into null rather than an empty array, so readers
 * must null-check stamp_materials, stamp_complete_treasure_items and quests.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// クエスト情報クラス
/// </summary>
public class NwDataContinentQuest
{

  // ====================================================
  // プロパティ
  // ====================================================
  public long id;                       // クエストID
  public long area_id;                  // サブエリアID
  public string area_name;              // サブエリア名
  public int area_level;                // エリア 解放レベル
  public int level;                     // 情報出的レベル

  public bool completed_flag;           // ボス挑戦可能か 
  public int stamp_completed_count;     // スタンプの所持数

  public NwSDataStampMaterial[] stamp_materials;                      // 必要素材

  public NwSDataTreasureItem[] stamp_complete_treasure_items;          // スタンプコンプリートボーナス

  public NwSDataContinentQuest[] quests;  // 詳細クエスト

  // ストーリー情報
  public bool      story_exist_flag;    // ストーリーの有無

  /// <summary>
  /// データ生成
  /// </summary>
  public NwDataContinentQuest( Hashtable result )
  {
    this.id              = long.Parse( result[ "id"     ].ToString() );
    this.area_id         = long.Parse( result[ "areaId" ].ToString() );
    this.area_name       =             result[ "areaName" ].ToString();
    this.area_level      = int.Parse(  result[ "areaLevel" ].ToString() );
    this.level           = int.Parse(  result[ "level"     ].ToString() );

    // bool.Parse accepts "True" or "false" in any letter case, which covers a decoded JSON
    // boolean's ToString; any other text throws.
    this.completed_flag  = bool.Parse(  result[ "completedFlag"     ].ToString() );
    this.stamp_completed_count = int.Parse( result[ "stampCompletedCount" ].ToString() );
    // The lists are read in this order, and each must be present as an array, since its Count is
    // read.
    getStampCompleteTreasureItems(  result[ "stampCompleteTreasureItems" ] as ArrayList );
    getStampMaterialData(   result[ "stampMaterials"            ] as ArrayList );
    getQuestData(           result[ "quests"                    ] as ArrayList );

    // 任意
    this.story_exist_flag = result.ContainsKey( "storyExistFlag" ) ? bool.Parse( result[ "storyExistFlag" ].ToString() ) : false;
  }

  /// <summary>
  /// 素材の取得
  /// </summary>
  private void getStampMaterialData( ArrayList data )
  {
    int num = data.Count;
    if( num > 0 ){
      this.stamp_materials = new NwSDataStampMaterial[num];
      for( int i = 0; i < num; ++i ){
        this.stamp_materials[i] = new NwSDataStampMaterial( data[ i ] as Hashtable );
      }
    } else { 
      this.stamp_materials = null; 
    }
  }

  /// <summary>
  /// Unlike the other two helpers this one is public, and calling it again replaces the rewards
  /// array.
  /// </summary>
  public void getStampCompleteTreasureItems( ArrayList data )
  {
    int num = data.Count;
    if( num > 0 ){
      this.stamp_complete_treasure_items = new NwSDataTreasureItem[num];
      for( int i = 0; i < num; ++i ){
        this.stamp_complete_treasure_items[i] = new NwSDataTreasureItem( data[ i ] as Hashtable );
      }
    } else { 
      this.stamp_complete_treasure_items = null; 
    }
  }

  /// <summary>
  /// 詳細クエストの取得
  /// </summary>
  private void getQuestData( ArrayList data )
  {
    int num = data.Count;
    if( num > 0 ){
      this.quests = new NwSDataContinentQuest[num];
      for( int i = 0; i < num; ++i ){
        this.quests[i] = new NwSDataContinentQuest( data[ i ] as Hashtable );
      }
    } else { 
      this.quests = null; 
    }
  }

  /// <summary>
  /// 指定クエストを取得
  /// </summary>
  public NwSDataContinentQuest getQuestFromAreaId( long areaId )
  {
    // Handles the null that getQuestData stores for an empty list.
    if( this.quests == null ){
      return null;
    }

    foreach( NwSDataContinentQuest sub in this.quests ){
      // Compares each sub-quest's sub_area_id, not this object's area_id, and returns the first
      // match. For example, with sub_area_ids 11, 12, 12, asking for 12 returns the second entry.
      if( sub.sub_area_id == areaId ){
        return sub;
      }
    }

    return null;
  }
}
