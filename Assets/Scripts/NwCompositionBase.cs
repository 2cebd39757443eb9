/*
 * Shared base for synthesis commands. makeData turns the "viewer" and "entry" parts of _result
 * into an NwSDataViewer and an NwDataComposition, then clears the error. checkError maps the
 * server's "error" string onto ErrorType. Subclasses only set parameters and send, and callers
 * read results through getData, getViewer and getError.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 合成系コマンドの基本クラスです
/// </summary>
public class NwCompositionBase : NwCmdBase
{
  /// <summary>
  /// 合成系コマンドのエラー
  /// </summary>
  public enum ErrorType
  {
    /// <summary>
    /// エラーなし
    /// </summary>
    NONE,
    /// <summary>
    /// 素材不足
    /// </summary>
    SHORTAGE_MATERIAL,
    /// <summary>
    /// 素材が未所持
    /// </summary>
    MATERIAL_NOT_FOUND,
    /// <summary>
    /// 所持金額不足
    /// </summary>
    SHORTAGE_GOLD,
    /// <summary>
    /// 開放していないレシピ
    /// </summary>
    RECIPE_NOT_OPEN,
  }

  #region メンバ

  /// <summary>
  /// Subclasses set this to null before each send, so it stays null unless makeData runs for that
  /// call.
  /// </summary>
  protected NwDataComposition _data;
  protected NwSDataViewer     _viewer;

  /// <summary>
  /// Starts as NONE, the enum's zero value. makeData resets it to NONE, and checkError overwrites
  /// it only for a recognised code.
  /// </summary>
  private ErrorType           _error;

  #endregion

  /// <summary>
  /// データの整形を行う
  /// </summary>
  override protected void makeData()
  {
    // ビューワーデータの生成
    _viewer = new NwSDataViewer( _result[ "viewer" ] as Hashtable );

    // データの生成
    _data   = new NwDataComposition( _result[ "entry" ] as Hashtable );

    _error  = ErrorType.NONE;
  }

  /// <summary>
  /// エラーチェック
  /// </summary>
  override protected ParseError checkError( Hashtable result )
  {
    ParseError ret  = ParseError.INCONSISTENT;


    // エラー識別
    string error    = result[ "error" ].ToString();
    // A recognised code sets _error and keeps INCONSISTENT as the return value. Any other string
    // returns PARSE_ERROR and leaves _error as it was, e.g. NONE from an earlier success. A
    // missing "error" key makes the ToString call above throw.
    switch( error )
    {
      case "shortage_material":   _error = ErrorType.SHORTAGE_MATERIAL;   break;
      case "material_not_found":  _error = ErrorType.MATERIAL_NOT_FOUND;  break;
      case "shortage_gold":       _error = ErrorType.SHORTAGE_GOLD;       break;
      case "recipe_not_open":     _error = ErrorType.RECIPE_NOT_OPEN;     break;
      default:                    ret    = ParseError.PARSE_ERROR;   break;
    }

    return ret;
  }

  // ==============================================================
  //  プロパティ
  // ==============================================================
  public NwDataComposition getData()
  {
    return _data;
  }

  /// <summary>
  /// 合成系コマンドのエラーを取得します
  /// </summary>
  public ErrorType getError()
  {
    return _error;
  }

  /// <summary>
  /// 合成系コマンドのビューワーを取得します
  /// </summary>
  public NwSDataViewer getViewer()
  {
    return _viewer;
  }
}
