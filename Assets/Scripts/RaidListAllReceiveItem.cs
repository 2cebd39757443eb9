/*
 * Shows one received treasure's name and count, and asynchronously loads its image from the asset
 * type matching its kind. setTexture then sizes the loaded texture with the pict_size entry for
 * that kind.
 */
using UnityEngine;

public class RaidListAllReceiveItem : MonoBehaviour
{
	public SpriteText item_name;
	public SpriteText count;
	public UIListItemContainer item;
	public LHSimpleSprite sprite;
	public Vector2[] pict_size;
	
	private NwSDataRaidAllReceive _data;
	
	public void setData (NwSDataRaidAllReceive data)
	{
		_data = data;
		
		item_name.Text = data.name;
		count.Text = string.Format (TextManager.getText ("raid_list_all_receive_count"),data.count);
	
		switch (_data.kind) {
		case NwItemConfig.ItemKind.GREAT:
			// 秘伝書
			AssetBundleManager.instance.loadTexture (AssetType.SECRET_GREAT_IMAGE, _data.id, _data.image_version, gameObject, setTexture);
			break;
		case NwItemConfig.ItemKind.ITEM:
			AssetBundleManager.instance.loadTexture (AssetType.ITEM_IMAGE, _data.id, _data.image_version, gameObject, setTexture);
			break;
		case NwItemConfig.ItemKind.SOUBI:
			AssetBundleManager.instance.loadTexture (AssetType.SOUBI_IMAGE, _data.id, _data.image_version, gameObject, setTexture);
			break;
		// Other kinds start no load, so setTexture never runs and the sprite keeps whatever
		// texture it was instantiated with.
		default:
			break;
		}
	}

	private void setTexture (Texture2D tex)
	{
		// pict_size needs an entry at the kind's integer value; e.g. a kind whose value is 2 reads
		// pict_size[2].
		Vector2 s = pict_size [(int)_data.kind];
		sprite.SetTexture (tex, s.x, s.y);
	}
}
