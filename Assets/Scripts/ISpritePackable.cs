/// <summary>
/// Exposes a GameObject, read-write TextureAnim states and color, an anchor method, and whether
/// arbitrary animations are supported.
/// </summary>
public interface ISpritePackable
{
	UnityEngine.GameObject gameObject{get;}
	TextureAnim[] States{get;set;}
	SpriteRoot.ANCHOR_METHOD Anchor{get;}
	UnityEngine.Color Color{get;set;}
	bool SupportsArbitraryAnimations{get;}
}
