/*
 * Parses a treasure entry and its items. NwSDataTreasure reads the id and builds one
 * NwSDataTreasureItem per element of "items", in server order. Each item can also carry full
 * weapon data as NwDataWeaponData.
 */
using System.Collections;

// 宝物情報
public class NwSDataTreasure {
    public long id;  // 宝物アイテムのID
    public NwSDataTreasureItem[] items;    // アイテムの配列
    
    /// <summary>
    /// 宝物の配列情報を取得
    /// </summary>
    /// <param name="data">宝物のデータボディ</param>
    public NwSDataTreasure( Hashtable data )
    {
        this.id = long.Parse( data["id"].ToString() );
		// "items" is read without a key check, and an empty list gives a zero-length array.
		ArrayList arr = data["items"] as ArrayList;
		int scLength = arr.Count;
		this.items = new NwSDataTreasureItem[scLength];
		for (int i = 0; i < scLength; ++i)
		{
			this.items[i] = new NwSDataTreasureItem(arr[i] as Hashtable);
		}
    }
}

// 宝物のアイテム情報
public class NwSDataTreasureItem {
    public long id;    // アイテムのID
    public NwItemConfig.ItemKind kind; // アイテムの種別
    public string name;   // アイテム名
    public int count;  // アイテムの数
    public int image_version;  // 画像version
    public NwDataWeaponData weapon;    // 武器のデータ

    /// <summary>
    /// 宝物のアイテムの詳細情報取得
    /// </summary>
    /// <param name="data">アイテムのデータボディ</param>
    public NwSDataTreasureItem( Hashtable data )
    {
        this.id = long.Parse( data["id"].ToString() );
        this.kind = NwItemConfig.getItemKind( data["kind"].ToString() );
        this.name = data["name"].ToString();
        this.count = int.Parse( data["count"].ToString() );
        this.image_version = ( data.ContainsKey( "imageVersion" ) ) 
            ? int.Parse( data["imageVersion"].ToString() )
            : AssetBundleManager.DEFAULT_IMAGE_VERSION;
        // Stays null unless the entry has a "weapon" key. kind is parsed separately, so nothing
        // here ties the item kind to whether weapon data is present.
        this.weapon = ( data.ContainsKey( "weapon" ) )
            ? new NwDataWeaponData( data["weapon"] as Hashtable )
            : null;
    }
}
