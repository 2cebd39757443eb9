using UnityEngine;
using System.Collections;

/// <summary>
/// 大陸詳細情報クラス
/// </summary>
public class NwContinentQuest : NwCmdBase
{
  /// <summary>
  /// 大陸詳細エラーの種類
  /// </summary>
  public enum ErrorType
  {
    /// <summary>
    /// エラーなし
    /// </summary>
    NONE,
    /// <summary>
    /// 禁止地域
    /// </summary>
    FORBIDDEN,
  }


  /// <summary>
  /// 詳細データ
  /// </summary>
  private NwDataContinentQuest    _data;

  /// <summary>
  /// ユーザーの状態
  /// </summary>
  private NwSDataViewerStatusHeader _viewer;

  /// <summary>
  /// 大陸詳細エラー
  /// </summary>
  private ErrorType               _error;


  /// <summary>
  /// コマンドの実行
  /// </summary>
  public void  execCmd( long areaId )
  {
    init();
    setUrlParam( areaId.ToString() );
    // Only _data is cleared. _viewer and _error keep earlier values until makeData or checkError
    // sets them.
    _data = null;
    exec();
  }

  /// <summary>
  /// データの整形を行う
  /// </summary>
  override protected void makeData()
  {
    _data     = new NwDataContinentQuest( _result[ "entry"  ] as Hashtable );
    _viewer   = new NwSDataViewerStatusHeader( _result[ "viewer" ] as Hashtable );
    // Reset here so a FORBIDDEN from an earlier call does not carry over to a normal response.
    _error    = ErrorType.NONE;
  }

  /// <summary>
  /// エラーチェック
  /// </summary>
  override protected ParseError checkError( Hashtable result )
  {
    // "forbidden" sets FORBIDDEN and returns INCONSISTENT. Any other code returns PARSE_ERROR and
    // leaves _error unchanged.
    ParseError ret  = ParseError.INCONSISTENT;


    // エラー識別
    string error    = result[ "error" ].ToString();
    switch( error )
    {
      case "forbidden":       _error = ErrorType.FORBIDDEN;       break;
      default:                ret    = ParseError.PARSE_ERROR;          break;
    }

    return  ret;
  }

  /// <summary>
  /// 大陸詳細データを取得します
  /// </summary>
  public NwDataContinentQuest getData()   { return _data; }

  /// <summary>
  /// ユーザーの状態を取得します
  /// </summary>
  public NwSDataViewerStatusHeader getViewer() { return _viewer; }

  /// <summary>
  /// 大陸詳細エラーを取得します
  /// </summary>
  public ErrorType getError()   { return _error; }
}
