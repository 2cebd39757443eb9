/*
 * Registers a user as a favorite by sending the target id in the URL. makeData marks success by
 * setting the error to NONE, and checkError maps known server error codes onto ErrorType.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// お気に入りの登録クラス
/// </summary>
public class NwFavoritesRegist : NwCmdBase
{
    /// <summary>
    /// お気に入り登録エラー
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// エラーなし
        /// </summary>
        NONE,

        /// <summary>
        /// お気に入り登録上限数オーバー
        /// </summary>
        OVER_LIMIT,

        /// <summary>
        /// 登録済み
        /// </summary>
        ALREADY_REGISTER,
    }


    // ===============================================================

    /// <summary>
    /// お気に入り登録エラー
    /// </summary>
    private ErrorType _error;

    /// <summary>
    /// お気に入り登録
    /// </summary>
    public void execCmd( long targetUserId )
    {
        init();
        setUrlParam( targetUserId.ToString() );
        exec();
    }

    /// <summary>
    /// データの整形を行う
    /// </summary>
    override protected void makeData()
    {
        // This is the only place _error goes back to NONE.
        _error = ErrorType.NONE;
    }

    /// <summary>
    /// エラーチェック
    /// </summary>
    override protected ParseError checkError( Hashtable result )
    {
        ParseError ret  = ParseError.INCONSISTENT;


        // エラー識別
        string error    = result[ "error" ].ToString();
        // "over_limit" and "already_register" set _error and return INCONSISTENT. Any other code
        // returns PARSE_ERROR and leaves _error unchanged, e.g. NONE from an earlier success. A
        // missing "error" key makes ToString throw.
        switch( error )
        {
        case "over_limit":   _error = ErrorType.OVER_LIMIT;    break;
        case "already_register":        _error = ErrorType.ALREADY_REGISTER;  break;
        default:                     ret    = ParseError.PARSE_ERROR;              break;
        }

        return  ret;
    }

	// ==============================================================
	//  プロパティ
	// ==============================================================
    /// <summary>
    /// お気に入り登録エラーを取得します
    /// </summary>
    public ErrorType getError()   { return _error; }
}
