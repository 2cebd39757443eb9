/*
 * Receives one present whose id goes into the URL. Success only resets _error. checkError
 * distinguishes an already received present, a full stock and an expired present, and returns
 * PARSE_ERROR for any other code.
 */
using UnityEngine;
using System.Collections;

public class NwPresentReceive : NwCmdBase
{
    ErrorType _error = ErrorType.NONE;

    public NwPresentReceive()
    {
    }

    public void execCmd(long presentId)
    {
        init();

        setUrlParam(presentId.ToString());

        exec();
    }

    /// <summary>
    /// Creates the result.
    /// 結果の作成
    /// </summary>
    protected override void makeData()
    {
        // Resetting here clears an error left by an earlier failed call on the same instance.
        _error = ErrorType.NONE;
    }

    protected override ParseError checkError(Hashtable result)
    {
        // The three listed codes set _error and return INCONSISTENT. An unlisted code returns
        // PARSE_ERROR.
        ParseError ret = ParseError.INCONSISTENT;
        string err = result["error"].ToString();
        switch (err) {
        case "already_received":
            _error = ErrorType.ALREADY_RECEIVED;
            break;
        case "over_stock_limit":
            _error = ErrorType.OVER_STOCK_LIMIT;
            break;
        case "over_time_limit":
            _error = ErrorType.OVER_TIME_LIMIT;
            break;
        default:
            ret = ParseError.PARSE_ERROR;
            break;
        }

        return ret;
    }

    public ErrorType getError()
    {
        return _error;
    }

    public enum ErrorType
    {
        NONE,
        ALREADY_RECEIVED,
        OVER_STOCK_LIMIT,
        OVER_TIME_LIMIT,
    }
}
