/// <summary>
/// Mesh tied to a SpriteRoot that exposes its texture, material, vertices and two UV arrays; it
/// adds a UseUV2 flag, plus init, update, color and hide operations.
/// </summary>
public interface ISpriteMesh
{
	SpriteRoot sprite { get; set; }
	UnityEngine.Texture texture { get; }
	UnityEngine.Material material { get; }
	UnityEngine.Vector3[] vertices { get; }
	UnityEngine.Vector2[] uvs { get; }
	UnityEngine.Vector2[] uvs2 { get; }
	bool UseUV2 { get; set; }

	void Init();
	void UpdateVerts();
	void UpdateUVs();
	void UpdateColors(UnityEngine.Color color);
	void Hide( bool tf );
	bool IsHidden();
}
