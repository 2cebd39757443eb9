/*
 * Fetches the player's equipment decks and parses "entry" into NwDataEquipmentDeckList. It sends
 * through execTutorial instead of exec while the tutorial is unfinished.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 装備デッキ情報取得クラス
/// </summary>
public class NwEquipmentDeckList : NwCmdBase
{
  /// <summary>
  /// 取得データ
  /// </summary>
  private NwDataEquipmentDeckList    _data;


  // ==============================================================
  //  コマンドの実行
  // ==============================================================
  public void  execCmd()
  {
    init();
    // Cleared before sending, so getData returns null until makeData runs for this call. Its
    // equipment_decks may itself be null when no sets exist.
    _data = null;
    if( TutorialManager.isEnd() ){
      exec();
    } else {
      execTutorial();
    }
  }

  // ==============================================================
  //  データの整形を行う
  // ==============================================================
  override protected void makeData()
  {
    _data = new NwDataEquipmentDeckList( _result[ "entry" ] as Hashtable );
  }

  // ==============================================================
  //  プロパティ
  // ==============================================================
  public NwDataEquipmentDeckList  getData()   { return _data; }
}
