// Stand-in for the EZGUI toolkit: the base of its sprites. Nothing is drawn; size, anchor, colour, UVs, texture and material are kept as values.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD
	{
		UPPER_LEFT,
		UPPER_CENTER,
		UPPER_RIGHT,
		MIDDLE_LEFT,
		MIDDLE_CENTER,
		MIDDLE_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT
	}

	public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
	public float width;
	public float height;
	public Color color = Color.white;
	public Vector2 pixelsPerUV = Vector2.zero;

	protected ISpriteMesh m_spriteMesh;

	public ANCHOR_METHOD Anchor { get { return anchor; } }

	protected virtual void Awake()
	{
		m_spriteMesh = new ValueMesh(this);
		m_spriteMesh.Init();
	}

	public virtual void SetColor(Color c)
	{
		color = c;
		if (m_spriteMesh != null) m_spriteMesh.UpdateColors(c);
	}

	public virtual void SetSize(float w, float h)
	{
		width = w;
		height = h;
		if (m_spriteMesh != null) m_spriteMesh.UpdateVerts();
	}

	public void SetAnchor(ANCHOR_METHOD a)
	{
		anchor = a;
		if (m_spriteMesh != null) m_spriteMesh.UpdateVerts();
	}

	public virtual void SetUVs(Rect uv)
	{
		_uvs = uv;
		if (m_spriteMesh != null) m_spriteMesh.UpdateUVs();
	}

	public void SetTexture(Texture2D tex)
	{
		_texture = tex;
		if (tex != null) pixelsPerUV = new Vector2(tex.width, tex.height);
	}

	public void SetMaterial(Material mat)
	{
		_material = mat;
	}

	public void Hide(bool tf)
	{
		if (m_spriteMesh != null) m_spriteMesh.Hide(tf);
	}

	Rect _uvs = new Rect(0f, 0f, 1f, 1f);
	Texture _texture;
	Material _material;

	// The sprite's "mesh": four corners, their UVs and a colour, as values.
	class ValueMesh : ISpriteMesh
	{
		readonly Vector3[] _vertices = new Vector3[4];
		readonly Vector2[] _uvs = new Vector2[4];
		readonly Vector2[] _uvs2 = new Vector2[4];
		Color _color = Color.white;
		bool _hidden;

		public ValueMesh(SpriteRoot s) { sprite = s; }

		public SpriteRoot sprite { get; set; }
		public Texture texture { get { return sprite._texture; } }
		public Material material { get { return sprite._material; } }
		public Vector3[] vertices { get { return _vertices; } }
		public Vector2[] uvs { get { return _uvs; } }
		public Vector2[] uvs2 { get { return _uvs2; } }
		public bool UseUV2 { get; set; }

		public void Init()
		{
			UpdateVerts();
			UpdateUVs();
			UpdateColors(sprite.color);
		}

		public void UpdateVerts()
		{
			float w = sprite.width, h = sprite.height;
			// 左上からの位置にアンカーを合わせる
			int col = (int)sprite.anchor % 3, row = (int)sprite.anchor / 3;
			float left = -w * col * 0.5f, top = h * row * 0.5f;
			_vertices[0] = new Vector3(left, top, 0f);
			_vertices[1] = new Vector3(left, top - h, 0f);
			_vertices[2] = new Vector3(left + w, top - h, 0f);
			_vertices[3] = new Vector3(left + w, top, 0f);
		}

		public void UpdateUVs()
		{
			Rect r = sprite._uvs;
			_uvs[0] = new Vector2(r.x, r.y + r.height);
			_uvs[1] = new Vector2(r.x, r.y);
			_uvs[2] = new Vector2(r.x + r.width, r.y);
			_uvs[3] = new Vector2(r.x + r.width, r.y + r.height);
		}

		public void UpdateColors(Color c) { _color = c; }
		/// <summary>
		/// In this stub, hiding only stores a flag for IsHidden, unlike EZGUI's sprite mesh, which
		/// also turns its mesh renderer off so the sprite stops drawing.
		/// </summary>
		public void Hide(bool tf) { _hidden = tf; }
		public bool IsHidden() { return _hidden; }
	}
}
