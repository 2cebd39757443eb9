/*
 * Lists the player's presents. NwDataPresentList parses one present record, and NwPresentList
 * requests up to 100 of them, optionally starting from a minimum id. It then stores the entries,
 * the paging totals and the min_id returned by the server. Callers can pass that min_id back into
 * execCmd to fetch the next batch.
 */
using UnityEngine;
using System.Collections;

public class NwDataPresentList
{
    public long id;
    public long item_id;
    public NwItemConfig.ItemKind item_kind;
    public NwMaterialConfig.CategoryKind item_category;
    public int image_version;
    public int item_count;
    public string name;
    public string description;
    public string expiry_time;
    public string delivered_time;

    public NwDataPresentList(Hashtable result)
    {
        // id, itemId, itemKind, itemCount, name, description and deliveredTime are required, since
        // ToString is called on them directly. itemCategory and imageVersion fall back to NOTHING
        // and DEFAULT_IMAGE_VERSION.
        id = long.Parse(result["id"].ToString());
        item_id = long.Parse(result["itemId"].ToString());
        item_kind = NwItemConfig.getItemKind(result["itemKind"].ToString());
        item_category = (result.ContainsKey("itemCategory")) ?
            NwMaterialConfig.getCategoryKind(result["itemCategory"].ToString()) :
            NwMaterialConfig.CategoryKind.NOTHING;
        image_version = (result.ContainsKey("imageVersion")) ?
            int.Parse(result["imageVersion"].ToString()):
            AssetBundleManager.DEFAULT_IMAGE_VERSION;
        item_count = int.Parse(result["itemCount"].ToString());
        name = result["name"].ToString();
        description = result["description"].ToString();

        // 期限付きのみ存在
        expiry_time = (result.ContainsKey("expiryTime")) ? result["expiryTime"].ToString() : string.Empty;

        delivered_time = result["deliveredTime"].ToString();
    }
}

public class NwPresentList : NwCmdBase
{
    public int total_results;
    public int items_per_page;
    public int min_id;
    NwDataPresentList[] _data;

    public NwPresentList()
    {
    }

    public void execCmd(long minId = -1)
    {
        init();
        // -1 means no minId parameter, so execCmd() fetches from the start.
        if (minId != -1) setLongParam("minId", minId);

        // The page size is fixed at 100 and cannot be set by callers.
        setIntParam("count", 100);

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

        int presentNum = tmp.Count;
        // With no entries, _data keeps the null set in execCmd, so getData returns null instead of
        // an empty array.
        if (presentNum > 0)
        {
            _data = new NwDataPresentList[presentNum];

            for (int i = 0; i < presentNum; i++)
            {
                _data[i] = new NwDataPresentList(tmp[i] as Hashtable);
            }
        }

        total_results = int.Parse(_result["totalResults"].ToString());
        items_per_page = int.Parse(_result["itemsPerPage"].ToString());
        // An absent minId gives 0.
        min_id = (_result.ContainsKey("minId")) ? int.Parse(_result["minId"].ToString()) : 0;
    }

    public NwDataPresentList[] getData()
    {
        return _data;
    }
}
