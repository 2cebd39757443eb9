/*
 * Requests the details of one job by avatar id, which goes into the URL. makeData builds the
 * viewer and an NwDataJobDetail from the entry table. Both results are cleared before each
 * request.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Nw job detail.
/// </summary>
public class NwJobDetail : NwCmdBase
{
    NwSDataViewer _viewer;
    NwDataJobDetail _data;

    public NwJobDetail()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void execCmd(long avatarId)
    {
        init();
        // Both are nulled first, so the getters never return data from an earlier avatar once a
        // new request starts.
        _viewer = null;
        _data = null;

        setUrlParam(avatarId.ToString());

        exec();
    }

    protected override void makeData()
    {
        _viewer = new NwSDataViewer(_result["viewer"] as Hashtable);

        _data = new NwDataJobDetail(_result["entry"] as Hashtable);
    }

    public NwDataJobDetail getData()
    {
        return _data;
    }

    public NwSDataViewer getViewer()
    {
        return _viewer;
    }
}
