/*
 * Registers an invitation by sending aliasId as a UTF-8 parameter. A success only resets _error.
 * checkError turns four known rejection codes into ErrorType values, so callers can tell an
 * unfinished tutorial, an unknown alias, a missing campaign and an existing registration apart.
 */
using UnityEngine;
using System.Collections;

public class NwInvitationsRegist : NwCmdBase
{
    ErrorType _error = ErrorType.NONE;

    public NwInvitationsRegist()
    {
    }

    public void execCmd(string aliasId)
    {
        init();
        setUTF8Param("aliasId", aliasId);
        exec();
    }
    protected override void makeData ()
    {
        _error = ErrorType.NONE;
    }

    protected override ParseError checkError (Hashtable result)
    {
        // Each listed code sets _error and returns INCONSISTENT. An unlisted code returns
        // PARSE_ERROR and leaves _error unchanged.
        ParseError ret = ParseError.INCONSISTENT;
        string err = result ["error"].ToString ();
        
        switch(err){
        case "tutorial_not_finished":
            _error = ErrorType.TUTORIAL_NOT_FINISHED;
            break;
        case "invalid_alias_id":
            _error = ErrorType.INVALID_ALIAS_ID;
            break;
        case "campaign_not_found":
            _error = ErrorType.CAMPAIGN_NOT_FOUND;
            break;
        case "campaign_registered":
            _error = ErrorType.CAMPAIGN_REGISTERED;
            break;
        default:
            ret = ParseError.PARSE_ERROR;
            break;
        }

        return ret;
      
    }

    /// <summary>
    /// NONE is returned both before any request and after a success.
    /// </summary>
    public ErrorType getError()
    {
        return _error;
    }

    public enum ErrorType
    {
        NONE, 
        TUTORIAL_NOT_FINISHED,
        INVALID_ALIAS_ID,
        CAMPAIGN_NOT_FOUND,
        CAMPAIGN_REGISTERED,
    };
}
