/*
 * Strengthening command with two ways to send. One sends a recipe pattern and a weapon, with an
 * optional item flag. The other puts a base weapon id in the URL and sends an array of owned
 * weapon ids. Both clear _data and call exec, and the base class does all parsing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 合成系コマンド-強化のクラス
/// </summary>
public class NwCompositionStrengthen : NwCompositionBase
{
  /// <summary>
  /// コマンド実行
  /// </summary>
  public void execCmd(long recipePatternId, long weaponId, bool useItem = false)
  {
    init();
    setLongParam("recipePatternId", recipePatternId);
    setLongParam("weapon",          weaponId);
    setBoolParam("useItem",         useItem);

    _data = null;
    exec();
  }

  // コマンド実行　所持武器IDで直接合成
  public void execCmd(long baseWeaponId, long[] weaponId) {
    init();
    setUrlParam(baseWeaponId.ToString());
    setArrayParam("weapons", weaponId, true);
    _data = null;
    exec();
  }

  /// <summary>
  /// データの整形を行う
  /// </summary>
  override protected void makeData() {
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
