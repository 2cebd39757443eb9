/*
 * Builds and updates a mesh for a sliced sprite, where border strips keep their size (shrunk only
 * when the sprite is drawn smaller than its source frame) while the middle stretches. It supports
 * three layouts: three columns, three rows, or a 3×3 grid. The owner calls setData with the
 * frame's UV rect, target size, color, pixels-per-UV and anchor, then init, which scales the
 * borders and writes vertices, UVs, colors and triangles into the MeshFilter's shared mesh. After
 * that, setColor, setSize and setAnchor rewrite only the arrays they affect; before init they only
 * store the value.
 */
using UnityEngine;

[AddComponentMenu("LHMenu/LHSliced")]
public class LHSliced : MonoBehaviour
{
    /// <summary>
    /// HORIZONTAL splits the sprite into left, middle and right columns (8 vertices), VERTICAL into
    /// top, middle and bottom rows (8 vertices), NINE_SLICED into a 3×3 grid (16 vertices).
    /// </summary>
    public enum SlicedVariable { HORIZONTAL, VERTICAL, NINE_SLICED };      //モード名
    public LHSliced.SlicedVariable variable;   //制御方法
    /// <summary>
    /// Border sizes in source-texture pixels. HORIZONTAL reads sizes[0] as (left width, right
    /// width) and VERTICAL as (top height, bottom height). NINE_SLICED reads sizes[0] as (left
    /// width, top height) and sizes[1] as (right width, bottom height).
    /// </summary>
    public Vector2[] sizes;             // px + px
	/// <summary>
	/// Drawn size in mesh units; before the anchor shift the mesh spans x from 0 to width and y
	/// from 0 down to -height. Zero counts as unset, which is the only case where setData fills it.
	/// </summary>
	private Vector2 _sprite_size = Vector2.zero;		// スプライトサイズ
	private Vector2[] _scaled_sizes;	// 拡縮スプライトサイズ	
	/// <summary>
	/// Color.clear counts as unset, so setData assigns its color only while this still holds clear.
	/// </summary>
	private Color _color = Color.clear;	// スライスカラー値
	private bool _is_created;			// メッシュ作られたか
	private Rect _sprite_rect;			// スプライト矩形
	/// <summary>
	/// Pixels per UV unit on each axis. Pixel borders divided by it become UV offsets, and
	/// multiplied by the rect size it gives the frame's source size in pixels.
	/// </summary>
	private Vector2 _tex_size;			// テクスチャサイズ
	private SpriteRoot.ANCHOR_METHOD _anchor;   // アンカー設定

	/**
		initialize
	*/ 
    public void setData(Rect spriteRect, Vector2 size, Color color, Vector2 texSize, SpriteRoot.ANCHOR_METHOD anc)
    {
		// Size and color are taken only while still unset, so values given earlier through setSize
		// or setColor survive this call; rect, texture size and anchor are always overwritten.
		_sprite_rect = spriteRect;
        if(_sprite_size == Vector2.zero)_sprite_size = size;
        if(_color == Color.clear)_color = color;
		_tex_size = texSize;
		_anchor = anc;
	}	

	/**
		create mesh
	*/
	public void init()
    {
		// Borders must be scaled before _getVerts reads _scaled_sizes. Each call builds a fresh
		// Mesh on this object's MeshFilter, which must exist; bounds are recomputed so they match
		// the new vertices.
		_setScaleSizes();
		Mesh mesh = new Mesh();
		mesh.vertices = _getVerts();	// 頂点値点打ち
		mesh.uv = _getUVs();			// UV値打ち
		mesh.colors = _getColor();		// カラー値打ち
		mesh.triangles = _getTriangles();			// トライアングル組み立て
        gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
        gameObject.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
		_is_created = true;
    }

	/**
		setup color
	*/
    public void setColor(Color color)
    {
		_color = color;
        // Before init there is no mesh, so the color is only kept for init to use.
        if(!_is_created)return;
        gameObject.GetComponent<MeshFilter>().sharedMesh.colors = _getColor();
	}

	/**
		changing size
	*/
    public void setSize(Vector2 size)
    {
		_sprite_size = size;
        if(!_is_created)return;
		// The border scale depends on the size, so it is recomputed before the vertices; UVs and
		// triangles do not change with size.
		_setScaleSizes();
        gameObject.GetComponent<MeshFilter>().sharedMesh.vertices = _getVerts();		// 頂点値点打ち	
        gameObject.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
    }

	/**
		changing anchor
	*/
    public void setAnchor(SpriteRoot.ANCHOR_METHOD anc)
    {
        _anchor = anc;
        if(!_is_created)return;
        // Only the anchor offset in the vertices changes, so the current border scale is reused.
        gameObject.GetComponent<MeshFilter>().sharedMesh.vertices = _getVerts();		// 頂点値点打ち	
        gameObject.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
    }

	/**
		gathering triangle
	*/
    private int[] _getTriangles()
    {
        // Indices follow the vertex order of _getVerts; each pair of triangles covers one quad of
        // four neighbouring vertices.
        int[] tris = new int[0];
        switch(variable)
        {
            case SlicedVariable.HORIZONTAL :
                tris = new int[] {
                                0,1,2, 1,2,3,
                                2,3,4, 3,4,5,
                                4,5,6, 5,6,7
                            };
                break;
            case SlicedVariable.VERTICAL :
                // Rows: 0-1-2-3 is the top band, 1-4-3-6 the middle band (reusing the top band's
                // lower edge), 4-5-6-7 the bottom band.
                tris = new int[] {
                                0,1,2, 1,2,3,
                                1,4,3, 4,3,6,
                                4,5,6, 5,6,7
                            };
                break;
		    case SlicedVariable.NINE_SLICED :
			    // Vertices come in four corner blocks (0–3 top left, 4–7 bottom left, 8–11 top
			    // right, 12–15 bottom right); edge and centre quads are stitched from the blocks'
			    // inner vertices, e.g. 3-6-9-12 is the centre.
			    tris = new int[] {
							    0,1,2, 1,2,3,
							    1,4,3, 4,3,6,
							    4,5,6, 5,6,7,
							    2,3,8, 3,8,9,
							    3,6,9, 6,9,12,
							    6,7,12, 7,12,13,
							    8,9,10, 9,10,11,
							    9,12,11, 12,11,14,
							    12,13,14, 13,14,15
						    };
			    break;
	    }	
	    return tris;
    }

	/**
		get a SliceSize
	*/
	private void _setScaleSizes()
    {
        // Without sizes, _scaled_sizes is left as it was.
        if(sizes == null)return;
		int len = sizes.Length;
		_scaled_sizes = new Vector2[len];
		float scale = 1;	// スライスが伸びすぎないようにするための係数
		// Borders shrink by the smaller of the two axis ratios when the sprite is drawn smaller
		// than its frame, and never grow. Example: _tex_size (256, 256) and a rect 0.5 wide, 0.25
		// high give a 128×64 px frame; drawn at 64×64, x gives 64/128 = 0.5, y is not smaller, so
		// scale = 0.5 and a border (20, 10) becomes (10, 5).
		if(0<_sprite_size.x && _sprite_size.x < _tex_size.x*_sprite_rect.width)	
			scale = _sprite_size.x/(_tex_size.x*_sprite_rect.width);	// 小さくなり過ぎないようにするため
		if(0<_sprite_size.y && _sprite_size.y < _tex_size.y*_sprite_rect.height)	
			scale = Mathf.Min( scale, _sprite_size.y/(_tex_size.y*_sprite_rect.height) );
		for(int i=0;i<len;i++)
        {
			_scaled_sizes[i] = sizes[i]*scale;	// スライスサイズがスプライトオリジナルサイズを超えないようにする
        }
    }

	/**
		create vertexs
	*/
    private Vector3[] _getVerts()
    {
        Vector3[] v = new Vector3[0];
        switch(variable)
        {
            // Columns left to right, each as a top then a bottom vertex, at x = 0, left width,
            // width minus right width, width.
            case SlicedVariable.HORIZONTAL :
                v = new Vector3[] {
                                new Vector3(0, 0, 0),
                                new Vector3(0, -_sprite_size.y, 0),

                                new Vector3(_scaled_sizes[0].x, 0),
                                new Vector3(_scaled_sizes[0].x, -_sprite_size.y, 0),

                                new Vector3(_sprite_size.x-_scaled_sizes[0].y, 0),
                                new Vector3(_sprite_size.x-_scaled_sizes[0].y, -_sprite_size.y, 0),

                                new Vector3(_sprite_size.x, 0, 0),
                                new Vector3(_sprite_size.x, -_sprite_size.y, 0)
                            };
                break;
            case SlicedVariable.VERTICAL :
                v = new Vector3[] {
                                new Vector3(0, 0, 0),
                                new Vector3(0, -_scaled_sizes[0].x, 0),

                                new Vector3(_sprite_size.x, 0, 0),
                                new Vector3(_sprite_size.x, -_scaled_sizes[0].x, 0),

                                new Vector3(0 , -_sprite_size.y+_scaled_sizes[0].y, 0),
                                new Vector3(0, -_sprite_size.y, 0),

                                new Vector3(_sprite_size.x, -_sprite_size.y+_scaled_sizes[0].y, 0),
                                new Vector3(_sprite_size.x, -_sprite_size.y, 0)
                            };
                break;
		    case SlicedVariable.NINE_SLICED :
			    // Inner grid lines sit at x = left width and width minus right width, and at y =
			    // -top height and -height plus bottom height.
			    v = new Vector3[] {
							    // top left
							    new Vector3(0, 0, 0),
							    new Vector3(0, -_scaled_sizes[0].y, 0),

							    new Vector3(_scaled_sizes[0].x, 0, 0),
							    new Vector3(_scaled_sizes[0].x, -_scaled_sizes[0].y, 0),
							    // buttom left
							    new Vector3(0, -_sprite_size.y+_scaled_sizes[1].y, 0),
							    new Vector3(0, -_sprite_size.y, 0),

							    new Vector3(_scaled_sizes[0].x, -_sprite_size.y+_scaled_sizes[1].y, 0),
							    new Vector3(_scaled_sizes[0].x, -_sprite_size.y, 0),

							    // top right
							    new Vector3(_sprite_size.x-_scaled_sizes[1].x, 0 , 0),
							    new Vector3(_sprite_size.x-_scaled_sizes[1].x, -_scaled_sizes[0].y , 0),

							    new Vector3(_sprite_size.x, 0, 0),
							    new Vector3(_sprite_size.x, -_scaled_sizes[0].y, 0),

							    // buttom right
							    new Vector3(_sprite_size.x-_scaled_sizes[1].x, -_sprite_size.y+_scaled_sizes[1].y, 0),
							    new Vector3(_sprite_size.x-_scaled_sizes[1].x, -_sprite_size.y, 0),

							    new Vector3(_sprite_size.x, -_sprite_size.y+_scaled_sizes[1].y, 0),
							    new Vector3(_sprite_size.x, -_sprite_size.y, 0)
						    };
			    break;
	    }

	    // creating anchor
	    Vector3 anchRev = _getAnchorRevision()+new Vector3(-_sprite_size.x*0.5f, _sprite_size.y*0.5f, 0);
        for (int i=0; i < v.Length; i++)v[i] += anchRev;

        return v;
    }

	/**
		get a coordinate
	*/
	private Vector3 _getAnchorRevision()
    {
		// Half the unscaled sprite size toward the anchored side on each axis; an anchor missing
		// from the table leaves the mesh centred.
		Vector3 ans = Vector3.zero;
		float hHalf = 0.5f;
		switch(_anchor)
		{
		case SpriteRoot.ANCHOR_METHOD.UPPER_LEFT:		ans = new Vector3( _sprite_size.x * hHalf, -_sprite_size.y * hHalf, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.UPPER_CENTER:		ans = new Vector3( 0 , -_sprite_size.y * hHalf, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT:		ans = new Vector3(-_sprite_size.x * hHalf, -_sprite_size.y * hHalf, 0);	break;
		case SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT:		ans = new Vector3( _sprite_size.x * hHalf, 0, 0);	break;
		case SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER:		ans = new Vector3( 0, 0, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT:		ans = new Vector3(-_sprite_size.x * hHalf, 0, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT:		ans = new Vector3( _sprite_size.x * hHalf, _sprite_size.y * hHalf, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER:		ans = new Vector3( 0, _sprite_size.y * hHalf, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT:		ans = new Vector3(-_sprite_size.x * hHalf, _sprite_size.y * hHalf, 0);	break;
		}
		return ans;
    }

	/**
		creating UV 
	*/
    private Vector2[] _getUVs()
    {
        // UVs match the vertex order one to one. Borders here use the unscaled sizes divided by
        // _tex_size, so each strip samples the full source border even when drawn smaller. V grows
        // upward, so y + height is the top edge.
        Vector2[] uvs = new Vector2[0];
        switch(variable)
        {
            case SlicedVariable.HORIZONTAL :
                // Example: _tex_size.x of 256 and a 32 px left border put the second column at
                // rect.x + 0.125.
                uvs = new Vector2[] {
                                new Vector2(_sprite_rect.x, _sprite_rect.y + _sprite_rect.height),
                                new Vector2(_sprite_rect.x, _sprite_rect.y),

                                new Vector2(_sprite_rect.x + sizes[0].x/_tex_size.x, _sprite_rect.y + _sprite_rect.height),
                                new Vector2(_sprite_rect.x + sizes[0].x/_tex_size.x, _sprite_rect.y),

                                new Vector2(_sprite_rect.x + _sprite_rect.width - sizes[0].y/_tex_size.x, _sprite_rect.y + _sprite_rect.height),
                                new Vector2(_sprite_rect.x + _sprite_rect.width - sizes[0].y/_tex_size.x, _sprite_rect.y),

                                new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y + _sprite_rect.height),
                                new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y)
                            };
                break;
            case SlicedVariable.VERTICAL :
                uvs = new Vector2[] {
                                new Vector2(_sprite_rect.x, _sprite_rect.y + _sprite_rect.height),
                                new Vector2(_sprite_rect.x, _sprite_rect.y + _sprite_rect.height - sizes[0].x/_tex_size.y),

                                new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y + _sprite_rect.height),
                                new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y + _sprite_rect.height - sizes[0].x/_tex_size.y),

                                new Vector2(_sprite_rect.x, _sprite_rect.y + sizes[0].y/_tex_size.y),
                                new Vector2(_sprite_rect.x, _sprite_rect.y),

                                new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y + sizes[0].y/_tex_size.y),
                                new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y)
                            };
                break;
		    case SlicedVariable.NINE_SLICED :
			    uvs = new Vector2[] {
							    // top left
							    new Vector2(_sprite_rect.x,_sprite_rect.y + _sprite_rect.height),
							    new Vector2(_sprite_rect.x, _sprite_rect.y+_sprite_rect.height)+new Vector2(0, -sizes[0].y/_tex_size.y),

							    new Vector2(_sprite_rect.x, _sprite_rect.y+_sprite_rect.height)+new Vector2(sizes[0].x/_tex_size.x, 0),
							    new Vector2(_sprite_rect.x, _sprite_rect.y+_sprite_rect.height)+new Vector2(sizes[0].x/_tex_size.x, -sizes[0].y/_tex_size.y),

							    // buttom left
							    new Vector2(_sprite_rect.x, _sprite_rect.y) + new Vector2(0, sizes[1].y/_tex_size.y),
							    new Vector2(_sprite_rect.x, _sprite_rect.y),

							    new Vector2(_sprite_rect.x, _sprite_rect.y) + new Vector2(sizes[0].x/_tex_size.x, sizes[1].y/_tex_size.y),
							    new Vector2(_sprite_rect.x, _sprite_rect.y) + new Vector2(sizes[0].x/_tex_size.x, 0),

							    // top right
							    new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y+_sprite_rect.height) + new Vector2(-sizes[1].x/_tex_size.x, 0),
							    new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y+_sprite_rect.height) + new Vector2(-sizes[1].x/_tex_size.x, -sizes[0].y/_tex_size.y),

							    new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y+_sprite_rect.height),
							    new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y + _sprite_rect.height) + new Vector2(0, -sizes[0].y/_tex_size.y),

							    // buttom right
							    new Vector2(_sprite_rect.x+ _sprite_rect.width, _sprite_rect.y) + new Vector2(-sizes[1].x/_tex_size.x, sizes[1].y/_tex_size.y),
							    new Vector2(_sprite_rect.x+ _sprite_rect.width, _sprite_rect.y) + new Vector2(-sizes[1].x/_tex_size.x, 0),

							    new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y) + new Vector2(0, sizes[1].y/_tex_size.y),
							    new Vector2(_sprite_rect.x + _sprite_rect.width, _sprite_rect.y)
						    };
			    break;
	    }
        return uvs;
    }

	/**
		create Vertex Color
	 */
	private Color[] _getColor()
    {
		// Four vertices per unit, so 2 covers the 8 vertices of the strip layouts and 4 the 16 of
		// the grid.
		int vec3Num = 0;
        switch(variable)
        {
            case SlicedVariable.HORIZONTAL :
			    vec3Num = 2;
                break;
		    case SlicedVariable.VERTICAL :
			    vec3Num = 2;		// Vector3の使用要素の数
			    break;
		    case SlicedVariable.NINE_SLICED :
			    vec3Num = 4;			// Vector3の使用要素の数
			    break;
        }
        // Every vertex gets the same color.
        Color[] colors = new Color[vec3Num*4];

		// 最終的な色を求める
        for(int i = 0; i < vec3Num; i++)
        {
            for(int j = 0; j < 4; j++)
            {
                colors[i*4+j] = _color;
            }
        }
        return colors;
    }
}
