/*
 * One job entry in the selection list: it remembers its list index and loads the job's texture
 * asynchronously into its sprite.
 */
using UnityEngine;

public class SelectJobContainer : MonoBehaviour
{
	public int ContainerIdx
	{
		get;
		private set;
	}

	public LHSimpleSprite sprite = null;
	public float sprite_scale = 0.3f;
	public UIListItemContainer item = null;

	public void setData(TutorialManager.JobSelect data, int idx)
	{
		ContainerIdx = idx;
		AssetBundleManager.instance.loadTexture( AssetType.JobSelect, data.id, 1, this.gameObject, new CallbackLoadAssetBundle(setTexture) );
	}

	private void setTexture(Texture2D tex)
	{
		// The sprite size is the texture size scaled; for example, 400 by 300 at 0.3 gives 120 by
		// 90.
		sprite.SetTexture(tex, tex.width * sprite_scale, tex.height * sprite_scale);
		item.UpdateCamera();
	}
}
