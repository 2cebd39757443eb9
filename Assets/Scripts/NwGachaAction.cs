using UnityEngine;
using System.Collections;


/// <summary>
/// ガチャ実行クラス
/// </summary>
public class NwGachaAction : NwCmdBase
{
  /// <summary>
  /// ガチャ実行エラーの種類
  /// </summary>
  public enum ErrorType
  {
    /// <summary>
    /// エラーなし
    /// </summary>
    NONE,
    /// <summary>
    /// コイン不足
    /// </summary>
    SHORTAGE_COIN,
    /// <summary>
    /// ゴールド不足
    /// </summary>
    SHORTAGE_GOLD,
    /// <summary>
    /// ガチャはすでに終了
    /// </summary>
    ALREADY_CLOSED,
  }


    /// <summary>
    /// ガチャの情報
    /// </summary>
    private NwDataGachaAction    _data;

    /// <summary>
    /// ユーザーの状態
    /// </summary>
    protected NwSDataGachaViewer    _viewer;
    /// <summary>
    /// ガチャ実行エラー
    /// </summary>
    private ErrorType           _error;


    /// <summary>
    /// コマンドの実行
    /// </summary>
    public void  execCmd( long gachaId, bool isPossible )
    {
        init();
        setUrlParam( gachaId.ToString() );
        // The gacha id goes in the URL and the flag goes in the "possible" bool parameter.
        setBoolParam( "possible", isPossible );

        // Only _data is cleared. _viewer and _error keep earlier values until they are set again.
        _data = null;

        exec();
    }

    /// <summary>
    /// データの整形を行う
    /// </summary>
    override protected void makeData()
    {
        // Both "viewer" and "entry" are required tables in the response.
        _viewer   = new NwSDataGachaViewer( _result[ "viewer" ] as Hashtable );
        _data = new NwDataGachaAction( _result[ "entry" ] as Hashtable );
    }

    /// <summary>
    /// エラーチェック
    /// </summary>
    override protected ParseError checkError( Hashtable result )
    {
        // The three known codes set _error and return INCONSISTENT. Any other code returns
        // PARSE_ERROR and leaves _error unchanged.
        ParseError ret  = ParseError.INCONSISTENT;


        // エラー識別
        string error    = result[ "error" ].ToString();
        switch( error )
        {
        case "shortage_coin":       _error = ErrorType.SHORTAGE_COIN; break;
        case "shortage_gold":       _error = ErrorType.SHORTAGE_GOLD; break;
        case "already_closed":      _error = ErrorType.ALREADY_CLOSED; break;
        default:                    ret    = ParseError.PARSE_ERROR;       break;
        }

        return  ret;
    }

	// ==============================================================
	//  プロパティ
	// ==============================================================
    public NwDataGachaAction getData() { return _data; }

    /// <summary>
    /// ユーザーの状態を取得します
    /// </summary>
    public NwSDataGachaViewer getViewer() { return _viewer; }

    /// <summary>
    /// ガチャ実行エラーを取得します
    /// </summary>
    public ErrorType getError()   { return _error; }
}
