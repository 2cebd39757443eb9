/*
 * Loads a battle-cost item's image by item id and image version and, once it arrives, draws it at
 * the sprite's current width and height.
 */
using UnityEngine;

public class PvPTopRecoveryItem : MonoBehaviour 
{
	public UIListItemContainer 	list_container;
	public LHSimpleSprite		sprite;
	
	
	public void setData( NwSDataRecoveryItem item )
	{
		AssetBundleManager.instance.loadTexture( AssetType.BattleCostItem, item.item_id, item.image_version, gameObject, 
		                                        new CallbackLoadAssetBundle((tex) => {
			                                        sprite.SetTexture( tex, sprite.width, sprite.height );
		                                        }) );
	}
}
