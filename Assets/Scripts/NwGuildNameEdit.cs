/*
 * Renames a guild. execCmd puts the guild id in the URL and sends the new name as a UTF-8
 * parameter before exec runs the request. On success makeData only resets _error, and on failure
 * checkError maps the error code onto ErrorType.
 */
using UnityEngine;
using System.Collections;

public class NwGuildNameEdit : NwCmdBase
{
    ErrorType _error = ErrorType.NONE;

    public NwGuildNameEdit()
    {
    }

    public void execCmd(long guildId, string name)
    {
        init();
        setUrlParam (guildId.ToString ());
        setUTF8Param("name", name);
        exec ();
    }

    protected override void makeData ()
    {
        _error = ErrorType.NONE;
    }

    /// <summary>
    /// Only has_not_edit_permission is recognised: it sets _error and returns INCONSISTENT. Any
    /// other code returns PARSE_ERROR and leaves _error as it was.
    /// </summary>
    protected override ParseError checkError (Hashtable result)
    {
        ParseError ret = ParseError.INCONSISTENT;
        string err = result ["error"].ToString ();
        if (err.CompareTo ("has_not_edit_permission") == 0) {
            _error = ErrorType.HAS_NOT_EDIT_PERMISSION;
        } else {
            ret = ParseError.PARSE_ERROR;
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
        HAS_NOT_EDIT_PERMISSION,
    };
}
