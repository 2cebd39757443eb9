/*
 * Creates an equipment deck from a weapon map sent under "weapon". The new deck's id is read from
 * the result's "entry" into NwDataEquipmentDeckCreate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 装備 - 装備デッキの生成クラス
/// </summary>
public class NwEquipmentDeckCreate : NwCmdBase
{
  private NwDataEquipmentDeckCreate _data;

  // ==============================================================
  //  コマンドの実行
  // ==============================================================
  public void execCmd( Dictionary< int, long > weaponIds )
  {
    init();
    setZeroToOneStartDictionary( "weapon", weaponIds );
    // Cleared before sending, so getData returns null until makeData runs for this call.
    _data = null;

    // Unlike deck switching, this always calls exec, even during the tutorial.
    exec();
  }

  // ==============================================================
  //  データの整形を行う
  // ==============================================================
  override protected void makeData()
  {
    _data = new NwDataEquipmentDeckCreate( _result[ "entry" ] as Hashtable );
  }

  // ==============================================================
  //  プロパティ
  // ==============================================================
  public NwDataEquipmentDeckCreate getData()
  {
    return _data;
  }

}
