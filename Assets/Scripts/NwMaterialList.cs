/*
 * Holds material data in two ways. NwDataMaterialList parses one owned-material record with
 * defaults for optional keys. NwMaterialList is a paged command that sends count and an optional
 * offset, then fills an NwSDataMaterial array plus the viewer and paging totals from _result.
 * Callers read the results through getData and getViewer after the request completes.
 */
using UnityEngine;
using System.Collections;

public class NwDataMaterialList
{
    /// <summary>
    /// Keys read without a check (id, materialId, name, description, rarity, gold, lastGotTime,
    /// firstGotTime, ownCount) must be present, or ToString on null throws.
    /// </summary>
    public long id;
    public long material_id;
    public string name;
    public string description;
    public int rarity;
    public int gold;
    public NwMaterialConfig.CategoryKind category;
    public int image_version;
    public NwWeaponConfig.ElementKind element;	// 属性
    public string last_consumed_time;
    public string last_got_time;
    public string first_got_time;
    public int own_count;

    public NwDataMaterialList(Hashtable result)
    {
        id = long.Parse(result["id"].ToString());
        material_id = long.Parse(result["materialId"].ToString());
        name = result["name"].ToString();
        description = result["description"].ToString();
        rarity = int.Parse(result["rarity"].ToString());
        gold = int.Parse(result["gold"].ToString());
        // Optional keys fall back to defaults: category to NOTHING, imageVersion to
        // AssetBundleManager.DEFAULT_IMAGE_VERSION, element to NOTHING, and lastConsumedTime to
        // NwConfig.PARAM_NONE_STR.
        category = (result.ContainsKey("category")) ?
            NwMaterialConfig.getCategoryKind(result["category"].ToString()):
            NwMaterialConfig.CategoryKind.NOTHING;
        image_version = (result.ContainsKey("imageVersion")) ?
            int.Parse(result["imageVersion"].ToString()):
            AssetBundleManager.DEFAULT_IMAGE_VERSION;
		element = (result.ContainsKey("element")) ? 
			NwWeaponConfig.getElementKind(result["element"].ToString()) : NwWeaponConfig.ElementKind.NOTHING;
        last_consumed_time = (result.ContainsKey("lastConsumedTime"))? 
            result["lastConsumedTime"].ToString(): NwConfig.PARAM_NONE_STR;
        // The timestamps are stored as the server's strings, without parsing.
        last_got_time = result["lastGotTime"].ToString();
        first_got_time = result["firstGotTime"].ToString();
        own_count = int.Parse(result["ownCount"].ToString());
    }
}

public class NwMaterialList : NwCmdBase
{
    public int total_results;
    public int items_per_page;
    NwSDataMaterial[] _data;
    NwSDataViewer _viewer;

    public NwMaterialList()
    {
    }

    /// <summary>
    /// Execs the cmd.
    /// コマンドの実行
    /// </summary>
    public void execCmd(int count, int offset = -1)
    {
        init();

        // An offset of -1 means no offset parameter is sent, so execCmd(20) asks for 20 items with
        // no offset. count is always sent.
        if ( offset != -1 ) setIntParam("offset", offset);

        setIntParam("count", count);

        // The old array is cleared, so getData does not return the previous page once a new
        // request starts.
        _data = null;

        exec();
    }

    /// <summary>
    /// Creates the result.
    /// 結果の作成
    /// </summary>
    protected override void makeData()
    {
        _viewer = new NwSDataViewer(_result["viewer"] as Hashtable);

        // A missing entry list throws on Count. An empty one leaves _data null, so callers check
        // for null.
        ArrayList tmp = _result["entry"] as ArrayList;

        int materialNum = tmp.Count;
        if (materialNum > 0)
        {
            _data = new NwSDataMaterial[materialNum];

            for (int i = 0; i < materialNum; i++)
            {
                _data[i] = new NwSDataMaterial(tmp[i] as Hashtable);
            }
        }
        else {
            _data = null;
        }

        // The totals are parsed after the entries and are needed for paging. For example,
        // totalResults 45 with itemsPerPage 20 spans three pages.
        total_results = int.Parse(_result["totalResults"].ToString());
        items_per_page = int.Parse(_result["itemsPerPage"].ToString());
    }   
	
	/// <summary>
	/// Gets the data.
	/// 判別データを取得
	/// </summary>
	/// <returns>The data.</returns>
	public NwSDataMaterial[] getData()
	{
		return _data;
	}
    
    /// <summary>
    /// Gets the viewer.
    /// 所有者情報を取得
    /// </summary>
    /// <returns>The viewer.</returns>
    public NwSDataViewer getViewer()
    {
        return _viewer;
    }
}
