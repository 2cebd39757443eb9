/*
 * Sends one deck id as the URL parameter, and makeData stores nothing from the result.
 */
using UnityEngine;

[AddComponentMenu("")]
public class NwEquipmentSetDefense : NwCmdBase
{
  public void execCmd( long deckId  )
  {
    init();
    setUrlParam( deckId.ToString() );

    exec();
  }

  // ==============================================================
  //  データの整形を行う
  // ==============================================================
  override protected void makeData()
  {
  }
}
