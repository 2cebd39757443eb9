/*
 * Sends one deck id as the URL parameter; the empty makeData keeps nothing from the result.
 */
using UnityEngine;

[AddComponentMenu("")]
public class NwEquipmentSetDefault : NwCmdBase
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
