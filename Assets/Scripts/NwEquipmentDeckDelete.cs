using UnityEngine;

/// <summary>
/// 装備 - 装備デッキ削除クラス
/// </summary>
public class NwEquipmentDeckDelete : NwCmdBase
{
  public void execCmd( long equipmentDeckId )
  {
    init();
    // The deck id goes in the URL. makeData is empty, so no response data is kept.
    setUrlParam( equipmentDeckId.ToString() );

    exec();
  }

  /// <summary>
  /// データの整形を行う
  /// </summary>
  override protected void makeData()
  {
  }
}
