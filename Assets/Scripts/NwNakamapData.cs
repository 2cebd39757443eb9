/*
 * Requests NwSDataNakamapData with no parameters. The previous result is cleared before exec.
 * makeData builds the result from the entry table and resets _error. checkError records
 * invalid_request, and any other code becomes PARSE_ERROR.
 */
using UnityEngine;
using System.Collections;

public class NwNakamapData : NwCmdBase
{
    NwSDataNakamapData _data;

    ErrorType _error = ErrorType.NONE;

    public NwNakamapData()
    {
    }

    public void execCmd()
    {
        init();
        _data = null;
        exec();
    }

    /// <summary>
    /// Creates the result.
    /// 結果の作成
    /// </summary>
    protected override void makeData()
    {
        // The NwSDataNakamapData constructor defaults each missing key, but a missing entry table
        // passes null and throws on ContainsKey.
        _data = new NwSDataNakamapData(_result["entry"] as Hashtable);
        _error = ErrorType.NONE;
    }

    protected override ParseError checkError(Hashtable result)
    {
        // invalid_request is the only code returning INCONSISTENT. All others return PARSE_ERROR.
        ParseError ret = ParseError.INCONSISTENT;
        string err = result["error"].ToString();
        switch (err) {
        case "invalid_request":
            _error = ErrorType.INVALID_REQUEST;
            break;
        default:
            ret = ParseError.PARSE_ERROR;
            break;
        }

        return ret;
    }
    /// <summary>
    /// 判別データを取得
    /// </summary>
    /// <returns></returns>
    public NwSDataNakamapData getData()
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
        INVALID_REQUEST,
    }
}
