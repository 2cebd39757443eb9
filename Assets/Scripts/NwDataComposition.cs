/*
 * Holds the result of a synthesis command: the adventurers received, the resulting and source
 * weapons, and the evolution recipe. Each is built from the matching key of the entry hashtable.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 合成系コマンドデータのクラス
/// </summary>
public class NwDataComposition
{
  /// <summary>
  /// 所持冒険者データリスト
  /// </summary>
  public List<NwSDataJobInfo> get_job_avatar;

  /// <summary>
  /// 鍛冶の生成データ
  /// </summary>
  public NwDataWeaponData     deliverable_weapon;

  /// <summary>
  /// 鍛冶のベースデータ
  /// </summary>
  public NwDataWeaponData     source_weapon;

  /// <summary>
  /// 鍛冶の進化レシピ
  /// </summary>
  public NwDataEvolution      evolution_recipe;

  public NwDataComposition( Hashtable result )
  {
    // "getJobAvatar" must be present as an array, since its Count is read. The three entries below
    // are optional and stay null when their key is missing.
    createJobAvatarList( result[ "getJobAvatar" ] as ArrayList );

    deliverable_weapon = result.ContainsKey( "deliverableWeapon") ? new NwDataWeaponData( result[ "deliverableWeapon" ] as Hashtable ) : null; 
    source_weapon      = result.ContainsKey( "sourceWeapon"     ) ? new NwDataWeaponData( result[ "sourceWeapon"      ] as Hashtable ) : null; 
    evolution_recipe   = result.ContainsKey( "recipe"           ) ? new NwDataEvolution ( result[ "recipe"            ] as Hashtable ) : null; 
  }

  /// <summary>
  /// 冒険者リストの生成
  /// </summary>
  private void createJobAvatarList( ArrayList arr )
  {
    if( this.get_job_avatar == null ){
      this.get_job_avatar = new List<NwSDataJobInfo>();
    }

    // Clearing first keeps the list to this result's entries alone.
    this.get_job_avatar.Clear();

    for( int i = 0; i < arr.Count; ++i ){
      NwSDataJobInfo viewer = new NwSDataJobInfo( arr[ i ] as Hashtable );
      this.get_job_avatar.Add( viewer );
    }
  }

  /// <summary>
  /// 冒険者を受け取ったか
  /// </summary>
  public bool isGetAvatar 
  {
    get {
      return this.get_job_avatar.Count > 0;
    }
  }

  /// <summary>
  /// 冒険者のデータリスト
  /// </summary>
  public NwSDataJobInfo[] get_avatar_array
  {
    get {
      // Each read copies the list into a new array.
      return this.get_job_avatar.ToArray();
    }
  }
}
