// Stand-in for the EZGUI toolkit: a sprite cut out of a packed atlas; the current frame's UVs are kept.
using UnityEngine;

public class PackedSprite : AutoSpriteBase
{
	public CSpriteFrame frameInfo = new CSpriteFrame();

	public override void SetUVs(Rect uv)
	{
		frameInfo = new CSpriteFrame { uvs = uv };
		base.SetUVs(uv);
	}
}
