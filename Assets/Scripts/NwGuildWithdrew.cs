/*
 * Withdraws the player from a guild whose id goes into the URL. makeData resets _error to NONE on
 * success. checkError records already_withdrew or is_master, and returns PARSE_ERROR for other
 * codes.
 */
using UnityEngine;
using System.Collections;

public class NwGuildWithdrew : NwCmdBase
{
    ErrorType _error = ErrorType.NONE;

    public NwGuildWithdrew()
    {
    }

    public void execCmd(long guildId)
    {
        init();
        setUrlParam (guildId.ToString ());
        exec ();
    }

    /// <summary>
    /// Resetting here stops an error from an earlier call on the same instance from being reported
    /// after a later success.
    /// </summary>
    protected override void makeData ()
    {
        _error = ErrorType.NONE;
    }

    protected override ParseError checkError(Hashtable result)
    {
        // The two recognised codes return INCONSISTENT. Any other error string gives PARSE_ERROR.
        ParseError ret = ParseError.INCONSISTENT;
        string err = result["error"].ToString();

        switch (err) {
        case "already_withdrew":
            _error = ErrorType.ALREADY_WITHDREW;
            break;
        case "is_master":
            _error = ErrorType.IS_MASTER;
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
        ALREADY_WITHDREW,
        IS_MASTER,
    };
}
