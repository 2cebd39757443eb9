/*
 * Requests the full job list with no parameters. makeData builds the top-level viewer and an
 * NwDataJobList from the entry table, and both are cleared before each request.
 */
using UnityEngine;
using System.Collections;

public class NwJobList : NwCmdBase
{
    NwSDataViewer _viewer;
    NwDataJobList _data;

    public NwJobList()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void execCmd()
    {
        init();
        _viewer = null;
        _data = null;

        exec();
    }

    protected override void makeData()
    {
        _viewer = new NwSDataViewer(_result["viewer"] as Hashtable);

        _data = new NwDataJobList(_result["entry"] as Hashtable);
    }

    public NwDataJobList getData()
    {
        return _data;
    }

    public NwSDataViewer getViewer()
    {
        return _viewer;
    }
}
