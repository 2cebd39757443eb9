/*
 * Sells a quantity of one owned material. The user material id goes into the URL and count is sent
 * as a parameter. makeData wraps the entry table in NwSDataSellItem and resets _error. checkError
 * records not_have and returns PARSE_ERROR for other codes.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 素材売却コマンド
/// </summary>
public class NwMaterialSell : NwCmdBase
{
    NwSDataSellItem _data = null;
    ErrorType _error = ErrorType.NONE;

    public NwMaterialSell()
    {
    }

    /// <summary>
    /// Execs the cmd.
    /// コマンドの実行
    /// </summary>
    public void execCmd(long userMaterialId, int count)
    {
        init();

        // The id is the user's owned-material record id, not the material master id that
        // NwDataMaterialList keeps separately.
        setUrlParam(userMaterialId.ToString());
        setIntParam("count", count);

        _data = null;
        
        exec();
    }

    /// <summary>
    /// Creates the result.
    /// 結果の作成
    /// </summary>
    protected override void makeData()
    {
        // Setting _error to NONE on success means getError no longer reports a NOT_HAVE from an
        // earlier call.
        _data = new NwSDataSellItem(_result["entry"] as Hashtable);
        _error= ErrorType.NONE;
    }

    protected override ParseError checkError(Hashtable result)
    {
        // Only not_have returns INCONSISTENT. Any other code gives PARSE_ERROR with _error
        // unchanged.
        ParseError ret = ParseError.INCONSISTENT;
        string err = result["error"].ToString();
        if (err.CompareTo("not_have") == 0) {
            _error = ErrorType.NOT_HAVE;
        } else {
            ret = ParseError.PARSE_ERROR;
        }

        return ret;
    }

    /// <summary>
    /// 判別データを取得
    /// </summary>
    /// <returns></returns>
    public NwSDataSellItem getData()
    {
        return _data;
    }

    public ErrorType getError()
    {
        return _error;
    }

    public enum ErrorType
    {
        NONE,
        NOT_HAVE,
    }
}
