/*
 * One row of the stamina-recovery list: list_container is what the list holds, and setData loads
 * the item's supply image into the sprite at the sprite's current size.
 */
using UnityEngine;

/// <summary>
/// 次に使うスタミナ回復アイテム.
/// </summary>
public class QuestRecoveryItem : MonoBehaviour {
	// Public.
	public UIListItemContainer list_container;
	public LHSimpleSprite sprite;

	// アイテムデータセット.
	public void setData(NwSDataQuestRecoveryItem item) {
		AssetBundleManager.instance.loadTexture(AssetType.SUPPLY, item.id, item.image_version, gameObject,
			(Texture2D tex) => {
				sprite.SetTexture(tex, sprite.width, sprite.height);
			}
		);
	}
}
