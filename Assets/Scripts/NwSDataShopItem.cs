/*
 * Parses one shop listing: coin price, display order, purchase limits, linked item, category, and
 * open and close times kept as raw strings. id, name, description, coin, displayOrder,
 * purchasableQuantity and openTime are required. Each other key has its own fallback.
 */
using System.Collections;

// ショップアイテムデータ情報
public class NwSDataShopItem {
    public long id;		// ショップアイテムID
    public int image_version;		// 画像verison
    public string name;		// 名前
    public string description;	// 説明文
    public int coin;	// コイン数
    public int display_order;		// 表示順番
    public int own_count;	// 既に所持している数
    public int purchasable_quantity;	// 購入可能数
    public int rest_purchasable_quantity;	// 残り購入可能数
    public long item_id;	// アイテムID
    public NwMaterialConfig.CategoryKind category;	// カテゴリ		なければ"DORO"
    public string open_time;	// ショップ公開開始時間
    public string close_time;	// ショップ公開終了時間 なければ空

    public NwSDataShopItem( Hashtable data ) {
        this.id = long.Parse( data[ "id" ].ToString() );
        this.image_version = ( data.ContainsKey( "imageVersion" ) )
            ? int.Parse( data[ "imageVersion" ].ToString() )
            : AssetBundleManager.DEFAULT_IMAGE_VERSION;
        this.name = data[ "name" ].ToString();
        this.description = data[ "description" ].ToString();
        this.coin = int.Parse( data[ "coin" ].ToString() );
        this.display_order = int.Parse( data[ "displayOrder" ].ToString() );
        // Missing ownCount, and likewise restPurchasableQuantity, becomes NwConfig.PARAM_NONE_INT
        // instead of a parsed value.
        this.own_count = ( data.ContainsKey( "ownCount" ) )
            ? int.Parse( data[ "ownCount" ].ToString() )
            : NwConfig.PARAM_NONE_INT;
        // item_id is a long, but its fallback is the int constant PARAM_NONE_INT, which widens
        // implicitly.
        this.item_id = ( data.ContainsKey( "itemId" ) )
            ? long.Parse( data[ "itemId" ].ToString() )
            : NwConfig.PARAM_NONE_INT;
        this.purchasable_quantity = int.Parse( data[ "purchasableQuantity" ].ToString() );
        this.rest_purchasable_quantity = ( data.ContainsKey( "restPurchasableQuantity" ) )
            ? int.Parse( data[ "restPurchasableQuantity" ].ToString() )
            : NwConfig.PARAM_NONE_INT;
        // A missing category becomes CategoryKind.DORO, not the NOTHING that NwSDataRecipeMaterial
        // uses.
        this.category = ( data.ContainsKey( "category" ) )
            ? NwMaterialConfig.getCategoryKind( data[ "category" ].ToString() )
            : NwMaterialConfig.CategoryKind.DORO;
        this.open_time = data[ "openTime" ].ToString();
        // A missing closeTime becomes string.Empty, while openTime has no fallback and must be
        // present.
        this.close_time = ( data.ContainsKey( "closeTime" ) )
            ? data[ "closeTime" ].ToString()
            : string.Empty;
    }

}
