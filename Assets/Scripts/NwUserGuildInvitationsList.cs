/*
 * Lists the user's guild invitations with the same paging parameters as the entries list and
 * parses each entry into NwDataUserGuildEntriesList. count is always sent, and offset is sent only
 * when it is not -1.
 */
using UnityEngine;
using System.Collections;

public class NwUserGuildInvitationsList : NwCmdBase
{
    NwDataUserGuildEntriesList[] _data;

    public NwUserGuildInvitationsList()
    {
    }

    public void execCmd(int count, int offset = -1)
    {
        init();

        setIntParam("count", count);
        if ( offset != -1 ) setIntParam("offset", offset);

        _data = null;
        exec();
    }

    /// <summary>
    /// Creates the result.
    /// 結果の作成
    /// </summary>
    protected override void makeData()
    {
        ArrayList tmp = _result["entry"] as ArrayList;
        int dataNum = tmp.Count;
        // Here an empty list yields a zero-length array rather than null. A missing entry key
        // throws on Count.
        _data = new NwDataUserGuildEntriesList[dataNum];
        for (int i = 0; i < dataNum; i++) {
            _data [i] = new NwDataUserGuildEntriesList (tmp [i] as Hashtable);
        }
    }

    public NwDataUserGuildEntriesList[] getData()
    {
        return _data;
    }
}
