/*
 * Claims the login bonus. makeData wraps the entry table in NwDataLoginBonusReceive, whose main
 * and event parts may each be null. checkError records already_received as ALREADY_RECEIVED and
 * returns PARSE_ERROR for any other code.
 */
using UnityEngine;
using System.Collections;

public class NwLoginBonusReceive : NwCmdBase
{
    NwDataLoginBonusReceive _data;

    ErrorType _error = ErrorType.NONE;

    public NwLoginBonusReceive()
    {
    }

    /// <summary>
    /// Execs the cmd.
    /// コマンドの実行
    /// </summary>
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
        // If entry is missing, null reaches the NwDataLoginBonusReceive constructor, and its
        // ContainsKey call throws.
        _data = new NwDataLoginBonusReceive(_result["entry"] as Hashtable);
    }

    protected override ParseError checkError(Hashtable result)
    {
        // Only already_received returns INCONSISTENT. Every other error string returns
        // PARSE_ERROR.
        ParseError ret = ParseError.INCONSISTENT;
        string err = result["error"].ToString();
        if (err.CompareTo("already_received") == 0)
        {
            _error = ErrorType.ALREADY_RECEIVED;
        }
        else
        {
            ret = ParseError.PARSE_ERROR;
        }

        return ret;
    }

    public NwDataLoginBonusReceive getData()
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
        ALREADY_RECEIVED,
    }
}
