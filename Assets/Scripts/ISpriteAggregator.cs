/// <summary>
/// Aggregate receives GUID-to-path and path-to-GUID delegates plus an asset loader; the other
/// members expose source textures, sprite frames, a default frame, a packed material with error
/// text, and UV setting.
/// </summary>
public interface ISpriteAggregator
{
	void Aggregate(PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);
	UnityEngine.Texture2D[] SourceTextures { get; }
	CSpriteFrame[] SpriteFrames { get; }
	UnityEngine.Material GetPackedMaterial(out string errString);
	CSpriteFrame DefaultFrame { get; }
	void SetUVs( UnityEngine.Rect uvs );
	UnityEngine.GameObject gameObject { get; }
	bool DoNotTrimImages { get; }
}
