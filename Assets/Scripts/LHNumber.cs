/*
 * Draws a non-negative integer as a row of textured quads in one mesh. Each digit is cut from the
 * parent sprite's frame, which is split into ten equal columns, one per digit 0 to 9. `init`
 * builds the vertex, UV, colour and triangle arrays from the parent `LHSpriteManager` and must run
 * first. Until then, the public setters return without doing anything. After that, `setNumber`,
 * the colour setters and `setAnchor` overwrite single arrays of the shared mesh. Digits fill the
 * rightmost slots, and unused slots are collapsed to zero-area quads unless zero filling is on.
 */
using UnityEngine;

[AddComponentMenu("LHMenu/LHNumber")]
public class LHNumber : MonoBehaviour {

    public enum NumberAnchor
    {
        LEFT,
        CENTER,
        RIGHT,
    }

    private LHSpriteManager _parent;
    public int number;
    /// <summary>
    /// Number of digit slots. It fixes the length of every mesh array at `max_num * 4` vertices, so
    /// changing it after `init` leaves the arrays out of step.
    /// </summary>
    public int max_num = 1;
    
    public NumberAnchor number_anchor = NumberAnchor.RIGHT;

    /// <summary>
    /// Horizontal distance between the left edges of neighbouring digit quads. It can be smaller
    /// than the sprite width to overlap digits.
    /// </summary>
    public float space = 20f;
    
    /// <summary>
    /// When true, every slot is drawn and shows leading zeros, so the width no longer depends on
    /// the digit count.
    /// </summary>
    public bool is_zero_fill;

    /// <summary>
    /// Quad corners laid out from x = 0 before any anchor offset. `_getVerts` derives the final
    /// positions from them.
    /// </summary>
    private Vector3[] _verts;

    private bool _is_created;
    /// <summary>
    /// Cached digit count of `number`. `setNumber` compares against it to decide whether the vertex
    /// layout must be rebuilt.
    /// </summary>
    private int _number_digit;

    /// <summary>
    /// Requires a `MeshFilter` on the same object. The parent supplies sprite size, frame
    /// rectangle, colour and anchor.
    /// </summary>
    public void init(LHSpriteManager parent)
    {
        _parent = parent;
        _number_digit = number.ToString().Length;
        Mesh mesh = new Mesh();
        _setVerts();
        mesh.vertices = _getVerts();
        mesh.uv = _getUVs();
        mesh.colors = _getColor(_parent.color);
        mesh.triangles = _getTriangles();
        gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
        gameObject.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
        _is_created = true;
    }

    /// <summary>
    /// A negative argument, including the default -1, keeps the current `number` and only refreshes
    /// the mesh. Vertices are rebuilt only when the digit count changes, while UVs are rewritten on
    /// every call.
    /// </summary>
    public void setNumber(int num = -1)
    {
        if (num >= 0)
        {
            number = num;
        }
        if (!_is_created)
        {
            return;
        }
        if (_number_digit != number.ToString().Length)
        {
            _number_digit = number.ToString().Length;
            _setVerts();
            gameObject.GetComponent<MeshFilter>().sharedMesh.vertices = _getVerts();
        }
        gameObject.GetComponent<MeshFilter>().sharedMesh.uv = _getUVs();
        gameObject.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
    }

    public void setColor()
    {
        if (!_is_created)
        {
            return;
        }
        gameObject.GetComponent<MeshFilter>().sharedMesh.colors = _getColor(_parent.color);
    }

    public void setMulColor()
    {
        if (!_is_created)
        {
            return;
        }
        // Writes half the parent's multiply colour into the vertex colours. For example, a white
        // `mul_color` gives 0.5 on every channel, alpha included.
        gameObject.GetComponent<MeshFilter>().sharedMesh.colors = _getColor(_parent.mul_color*0.5f);
    }

    public void setAddColor()
    {
        if (!_is_created)
        {
            return;
        }
        // Blends half white with half the parent's add colour. For example, black gives 0.5 on
        // every channel and white gives 1.
        gameObject.GetComponent<MeshFilter>().sharedMesh.colors = _getColor(Color.white*0.5f+_parent.add_color*0.5f);
    }

    public void setAnchor()
    {
        if (!_is_created)
        {
            return;
        }
        gameObject.GetComponent<MeshFilter>().sharedMesh.vertices = _getVerts();
        gameObject.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
    }

    /// <summary>
    /// Two triangles per quad, (0,1,2) and (1,2,3). They match the corner order top-left,
    /// bottom-left, top-right, bottom-right used for vertices and UVs.
    /// </summary>
    private int[] _getTriangles()
    {
        int[] ret = new int[max_num*6];
        for (int i=0;i<max_num;++i)
        {
            ret[i * 6] = i * 4;
            ret[i * 6 + 1] = i * 4 + 1;
            ret[i * 6 + 2] = i * 4 + 2;
            ret[i * 6 + 3] = i * 4 + 1;
            ret[i * 6 + 4] = i * 4 + 2;
            ret[i * 6 + 5] = i * 4 + 3;
        }
        return ret;
    }
    /// <summary>
    /// Slot i sits at x = space * i and extends down by the sprite height.
    /// </summary>
    private void _setVerts()
    {
        _verts = new Vector3[max_num*4];
        for (int i=0;i<max_num;++i)
        {
            // Slot i is visible when the digit count reaches into it from the right. With
            // `max_num` 3 and number 7 (one digit), only i = 2 passes (1 >= 1). Slots 0 and 1 get
            // four identical zero corners and so render nothing.
            if (is_zero_fill || _number_digit >= max_num-i)
            {
                _verts[i * 4] = new Vector3(space*i, 0);
                _verts[i * 4 + 1] = new Vector3(space*i, -_parent.sprite_default_size.y);
                _verts[i * 4 + 2] = new Vector3(space*i + _parent.sprite_default_size.x, 0);
                _verts[i * 4 + 3] = new Vector3(space*i + _parent.sprite_default_size.x, -_parent.sprite_default_size.y);
            }
            else 
            {
                for (int j=0;j<4;++j)
                {
                    _verts[i*4 + j] = Vector2.zero;
                }
            }
        }

    }
    
    /// <summary>
    /// Final position = raw corner + parent anchor correction + half-size offset + digit-anchor
    /// offset − leading-slot shift.
    /// </summary>
    private Vector3[] _getVerts()
    {
        Vector3[] ret = new Vector3[_verts.Length];
        Vector2 n_size = getNumberSize();
        Vector3 anchor = _parent.getAnchorRevision() + new Vector3(-n_size.x,  n_size.y)*0.5f;
        Vector3 num_anchor = _revisionNumberAnchor();
        // Shifts the visible digits left so the first one starts at x = 0. With `max_num` 3, two
        // digits and `space` 20, the shift is 20.
        float shift_len = is_zero_fill ? 0f : (max_num - _number_digit) * space;
        for (int i = 0; i < _verts.Length;++i)
        {
            ret[i] = _verts[i] + anchor + new Vector3(-shift_len, 0, 0) + num_anchor;
        }
        return ret;
    }

    private Vector2[] _getUVs()
    {
        Vector2[] ret = new Vector2[max_num*4];
        // Width of one digit column in the frame, a tenth of the frame width.
        float w = _parent.frame_info.width / 10f;
        for (int i=0;i<max_num;++i)
        {
            if (is_zero_fill || _number_digit >= max_num-i)
            {
                // Picks the digit for slot i from its power of ten. With `max_num` 3 and number
                // 407, slot 0 reads 407 / 100 % 10 = 4, slot 1 reads 0 and slot 2 reads 7.
                int num = number / (int)Mathf.Pow(10,(float)(max_num-i-1)) % 10;
                ret[i * 4] = new Vector2(_parent.frame_info.x + w * num, _parent.frame_info.y + _parent.frame_info.height);
                ret[i * 4 + 1] = new Vector2(_parent.frame_info.x + w * num, _parent.frame_info.y);
                ret[i * 4 + 2] = new Vector2(_parent.frame_info.x + w * (num + 1), _parent.frame_info.y + _parent.frame_info.height);
                ret[i * 4 + 3] = new Vector2(_parent.frame_info.x + w * (num + 1), _parent.frame_info.y);
            }
            else
            {
                for (int j=0;j<4;++j)
                {
                    ret[i*4 + j] = Vector2.zero;
                }
            }
        }
        return ret;
    }

    private Color[] _getColor(Color col)
    {
        Color[] ret = new Color[max_num*4];
        for (int i=0;i<max_num;++i)
        {
            for (int j=0;j<4;++j)
            {
                ret[i*4 + j] = col;
            }
        }
        return ret;
    }

    /// <summary>
    /// Width spans from the first visible quad's left edge to the last one's right edge. With three
    /// visible digits, `space` 20 and sprite width 24, that is 20 * 2 + 24 = 64.
    /// </summary>
    public Vector2 getNumberSize()
    {
        int len = max_num-1;
        if (!is_zero_fill)
        {
            len = Mathf.Min(len, _number_digit-1);
        }
        return new Vector2(space * len + _parent.sprite_default_size.x, _parent.sprite_default_size.y);
    }

    /// <summary>
    /// `LEFT` moves the row right by half the distance between the first and last digit positions,
    /// and `RIGHT` moves it left by the same amount. For three digits with `space` 20, that is ±20.
    /// </summary>
    private Vector3 _revisionNumberAnchor()
    {
        Vector3 ret = Vector3.zero;
        switch (number_anchor)
        {
            case NumberAnchor.LEFT: ret.x = (_number_digit-1)*space*0.5f; break;
            case NumberAnchor.CENTER: ret.x = 0; break;
            case NumberAnchor.RIGHT: ret.x = (_number_digit-1)*-space*0.5f; break;
        }

        return ret;
    }

  /// <summary>
  /// Returns the offset from the anchor point named by the parent's anchor to the centre of the
  /// number's box, as half the size from `getNumberSize` per axis. An upper-left anchor gives
  /// (+w/2, −h/2).
  /// </summary>
  public Vector3 getAnchorRevision()
  {
    Vector3 ret = Vector3.zero;
    Vector2 size = getNumberSize();
    float half = 0.5f;
    switch (_parent.anchor)
    {
    case SpriteRoot.ANCHOR_METHOD.UPPER_LEFT: ret = new Vector3(size.x * half, -size.y * half); break;
    case SpriteRoot.ANCHOR_METHOD.UPPER_CENTER: ret = new Vector3(0, -size.y * half); break;
    case SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT: ret = new Vector3(-size.x * half, -size.y * half); break;
    case SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT: ret = new Vector3(size.x * half, 0); break;
    case SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER: ret = new Vector3(0, 0); break;
    case SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT: ret = new Vector3(-size.x * half, 0); break;
    case SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT: ret = new Vector3(size.x * half, size.y * half); break;
    case SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER: ret = new Vector3(0, size.y * half); break;
    case SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT: ret = new Vector3(-size.x * half, size.y * half); break;
    }
    return ret;
  }
}
