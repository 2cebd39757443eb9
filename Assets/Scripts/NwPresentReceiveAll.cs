/*
 * Receives all presents in one request and keeps the ids of the received presents.
 * NwPresentReceiveAll sends no parameters, and makeData turns each entry into an
 * NwDataPresentRecieveAll holding only its id.
 */
using UnityEngine;
using System.Collections;

public class NwDataPresentRecieveAll
{
    public long id;

    public NwDataPresentRecieveAll(Hashtable result)
    {
        id = long.Parse(result["id"].ToString());
    }
}

public class NwPresentReceiveAll : NwCmdBase
{
    NwDataPresentRecieveAll[] _data;

    public NwPresentReceiveAll()
    {
    }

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
        ArrayList tmp = _result["entry"] as ArrayList;

        int dataNum = tmp.Count;
        // An empty entry list gives a zero-length array, not null, so getData is non-null after a
        // successful parse. A missing entry key throws on Count.
        _data = new NwDataPresentRecieveAll[dataNum];

        for (int i = 0; i < dataNum; i++)
        {
            _data[i] = new NwDataPresentRecieveAll(tmp[i] as Hashtable);
        }
    }

    public NwDataPresentRecieveAll[] getData()
    {
        return _data;
    }
}
