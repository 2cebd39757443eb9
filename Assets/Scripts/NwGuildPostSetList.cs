/*
 * Fetches one page of one member's post entries in a guild. execCmd adds the guild id and then the
 * user id to the URL, sends count and offset, and clears the previous array. makeData reads the
 * total, the target member, the viewer and the entries from _result. checkError maps
 * role-permission and limit failures onto ErrorType.
 */
using UnityEngine;
using System.Collections;

public class NwGuildPostSetList : NwCmdBase
{
    NwDataPostListData[] _data;
    NwSDataGuildViewer _viewer;
    NwDataGuildMemberList _user;

    public int total_results;

    ErrorType _error = ErrorType.NONE;

    public NwGuildPostSetList()
    {
    }

    public void execCmd(long guildId, long userId, int count = 10, int offset = 0)
    {
        init();
        _data = null;
        setUrlParam(guildId.ToString ());
        // The two ids are appended in this order, guild first, then user.
        setUrlParam(userId.ToString ());
        setIntParam ("count", count);
        setIntParam ("offset", offset);
        exec ();
    }

    /// <summary>
    /// Creates the result.
    /// 結果の作成
    /// </summary>
    protected override void makeData()
    {
        // The target table is parsed into an NwDataGuildMemberList and returned by getUser.
        // totalResults and entry must be present, or ToString or Count is called on null and
        // throws.
        total_results = int.Parse(_result["totalResults"].ToString());
        _user = new NwDataGuildMemberList(_result["target"] as Hashtable);
        _viewer = new NwSDataGuildViewer(_result["viewer"] as Hashtable);

        ArrayList tmp = _result["entry"] as ArrayList;
        int dataNum = tmp.Count;
        // With no entries _data becomes null, not an empty array. With three entries it is a
        // three-element array in server order.
        if (dataNum > 0) {
            _data = new NwDataPostListData[dataNum];
            for (int i = 0; i < dataNum; i++) {
                _data [i] = new NwDataPostListData (tmp [i] as Hashtable);
            }
        } else {
            _data = null;
        }
    }

    protected override ParseError checkError(Hashtable result)
    {
        // has_not_role_edit_permission and over_limit set _error and return INCONSISTENT. Every
        // other code returns PARSE_ERROR.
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

    public NwDataPostListData[] getData()
    {
        return _data;
    }

    public NwSDataGuildViewer getViewer()
    {
        return _viewer;
    }

    public NwDataGuildMemberList getUser()
    {
        return _user;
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
