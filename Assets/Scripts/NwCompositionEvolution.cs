/*
 * Evolution command: sends a weapon id in the URL and a "recipeId" parameter, and leaves parsing
 * of the result and its errors to the base class.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 合成系コマンド-進化のクラス
/// </summary>
public class NwCompositionEvolution : NwCompositionBase
{
  /// <summary>
  /// コマンド実行
  /// </summary>
  public void execCmd( long weaponId, long recipeId )
  {
    init();
    setUrlParam( weaponId.ToString() );
    setLongParam( "recipeId",   recipeId );

    _data = null;

    // While the tutorial is unfinished, the call goes through execTutorial instead of exec.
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
    base.makeData();
  }

  /// <summary>
  /// エラーチェック
  /// </summary>
  override protected ParseError checkError( Hashtable result )
  {
    return base.checkError( result );
  }
}
