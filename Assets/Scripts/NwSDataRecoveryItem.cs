/*
 * Parses one automatic recovery item entry, with separate ids for the entry and for the underlying
 * item, the owned quantity and the recoverQuantity value.
 */
using System.Collections;

//自動回復アイテムデータ情報
public class NwSDataRecoveryItem
{
	public long id;	// RecoveryItemID
	public long item_id;	// ItemID
	public int image_version;	// 画像version
	public NwItemConfig.ItemKind kind;	// 種類
	public int quantity;	// 所有数
	public int recover_quantity;	// 回復量(アイテム数)

	public NwSDataRecoveryItem( Hashtable data )
	{
		this.id = long.Parse( data["id"].ToString() );
		this.item_id = long.Parse( data["itemId"].ToString() );
		// imageVersion is the only optional key and defaults to
		// AssetBundleManager.DEFAULT_IMAGE_VERSION. Every other key must be present, or ToString
		// throws on the missing value.
		this.image_version = ( data.ContainsKey( "imageVersion" ) ) 
			? int.Parse( data["imageVersion"].ToString() )
			: AssetBundleManager.DEFAULT_IMAGE_VERSION;
		this.kind = NwItemConfig.getItemKind( data["kind"].ToString() );
		this.quantity = int.Parse( data["quantity"].ToString() );
		this.recover_quantity = int.Parse( data["recoverQuantity"].ToString() );
	}

}
