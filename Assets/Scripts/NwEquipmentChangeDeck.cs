/*
 * Switches the sortie deck by sending the deck id in the URL and the weapon map under "weapon". It
 * uses execTutorial while the tutorial is unfinished, and makeData keeps nothing from the result.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装備 - 出撃デッキを切りかえるクラス
/// </summary>
public class NwEquipmentChangeDeck : NwCmdBase
{
  /// <summary>
  /// コマンドの実行
  /// </summary>
  public void  execCmd( long equipmentDeckId, Dictionary< int, long > weaponIds )
  {
    init();
    setUrlParam( equipmentDeckId.ToString() );
    setZeroToOneStartDictionary( "weapon",  weaponIds );

    if( TutorialManager.isEnd() ){
      exec();
    } else {
         execTutorial();
    }

  }

  /// <summary>
  /// データの整形を行う
  /// </summary>
  override protected void makeData()
  {
  }
}
