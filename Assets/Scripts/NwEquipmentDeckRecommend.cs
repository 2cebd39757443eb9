/*
 * Requests a recommended deck with no parameters and parses "entry" into
 * NwDataEquipmentDeckRecommend. That object's weapons array is null when the list is empty.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 推薦装備デッキ取得クラス
/// </summary>
[AddComponentMenu("")]
public class NwEquipmentDeckRecommend : NwCmdBase
{
  /// <summary>
  /// 取得データ
  /// </summary>
  private NwDataEquipmentDeckRecommend   _data;


  // ==============================================================
  //  コマンドの実行
  // ==============================================================
  public void  execCmd()
  {
    init();
    // Cleared before sending, so getData returns null until makeData runs for this call.
    _data = null;
    exec();
  }

  // ==============================================================
  //  データの整形を行う
  // ==============================================================
  override protected void makeData()
  {
    _data = new NwDataEquipmentDeckRecommend( _result[ "entry" ] as Hashtable );
  }

  // ==============================================================
  //  プロパティ
  // ==============================================================
  public NwDataEquipmentDeckRecommend  getData()   { return _data; }
}
