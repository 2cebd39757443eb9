/*
 * Assigns a post to a guild member. The guild id and user id go into the URL in that order, and
 * the post is sent as the string parameter kind. Nothing is read from a successful response.
 * Failures are mapped onto ErrorType by checkError.
 */
using UnityEngine;
using System.Collections;

public class NwGuildSetPost : NwCmdBase
{
    ErrorType _error = ErrorType.NONE;

    public NwGuildSetPost()
    {
    }

    public void execCmd(long guildId, long userId, string post)
    {
        init();
        setUrlParam(guildId.ToString ());
        setUrlParam(userId.ToString ());
        setStrParam ("kind", post);
        exec ();
    }

    /// <summary>
    /// Creates the result.
    /// 結果の作成
    /// </summary>
    protected override void makeData()
    {
    }

    /// <summary>
    /// Returns INCONSISTENT with _error set for the two codes listed. Any other code returns
    /// PARSE_ERROR without touching _error.
    /// </summary>
    protected override ParseError checkError(Hashtable result)
    {
        ParseError ret = ParseError.INCONSISTENT;
        string err = result["error"].ToString();

        switch (err) {
        case "has_not_role_edit_permission":
            _error = ErrorType.NOT_ROLE_EDIT;
            break;
        case "over_limit":
            _error = ErrorType.OVER_LIMIT;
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
        NOT_ROLE_EDIT,
        OVER_LIMIT,
    };
}
