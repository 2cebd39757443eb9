using UnityEngine;
using System.Collections;

/// <summary>
/// お気に入り - 削除
/// </summary>
public class NwFavoritesDelete : NwCmdBase
{
    /// <summary>
    /// お気に入り削除エラー
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// エラーなし
        /// </summary>
        NONE,

        /// <summary>
        /// お気に入り削除済み
        /// </summary>
        ALREADY_DELETED,
    }


    /// <summary>
    /// お気に入り削除エラー
    /// </summary>
    private ErrorType _error;

    /// <summary>
    /// お気に入り登録削除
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
        // Reset on a normal response so an earlier ALREADY_DELETED does not carry over.
        _error = ErrorType.NONE;
    }

    /// <summary>
    /// エラーチェック
    /// </summary>
    override protected ParseError checkError( Hashtable result )
    {
        // "already_deleted" sets ALREADY_DELETED and returns INCONSISTENT. Any other code returns
        // PARSE_ERROR and leaves _error as it was.
        ParseError ret  = ParseError.INCONSISTENT;


        // エラー識別
        string error    = result[ "error" ].ToString();
        switch( error )
        {
        case "already_deleted":   _error = ErrorType.ALREADY_DELETED;    break;
        default:                      ret    = ParseError.PARSE_ERROR;               break;
        }

        return  ret;
    }

	// ==============================================================
	//  プロパティ
	// ==============================================================
    /// <summary>
    /// お気に入り削除エラーを取得します
    /// </summary>
    public ErrorType getError()   { return _error; }
}
