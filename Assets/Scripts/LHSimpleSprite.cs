using UnityEngine; // MonoBehaviour, Vector2.

[AddComponentMenu("LHMenu/LHSimpleSprite")]
public class LHSimpleSprite : SimpleSprite
{
  public  Vector2     sprite_default_size = Vector2.zero;
  
  public bool       is_shrink;

  private LHButton _button; // LHButton component.
  
  // Size of sprite. 
  // The value of original sprite_default_size and will be changed in LHSimpleSprite script. 
  // sprite_default_size will not be changed.
  private Vector2 _sprite_size = Vector2.zero;

  // Whether the color is multiplied or added.
  public bool     is_mul_color = true;
  // Color to multiply to the sprite.
  public Color    mul_color = Color.white;
  // Color to add to the sprite.
  public Color    add_color = Color.clear;
  private Color   _curr_mul_color = Color.clear;
  private Color   _curr_add_color = Color.clear;
  /// <summary>
  /// Each channel is 0.5, alpha included.
  /// </summary>
  public Color half_color { get { return Color.white / 2.0f; }}

  protected override void Awake()
  {
    base.Awake();
    // Copy the sprite size and produce the vertex.
    this._sprite_size = this.sprite_default_size;
    this.SetUVs(new Rect(0.0f, 0.0f, 1.0f, 1.0f));
    this.setButton();
    // This edits the shared mesh, so every object using that mesh is affected. Each call pulls the
    // UVs in by one more texel per side; at 256 pixels per UV that is 1/256.
    if (this.is_shrink) this._shrinkSprite();
    if (this.is_mul_color) this.SetMulColor(mul_color, true);
    else this.SetAddColor(add_color, true);
  }

  private void Update()
  {
    // Polls the inspector fields. false keeps the button's default colour unchanged.
    if (this.is_mul_color) {
      if (this._curr_mul_color != mul_color) this.SetMulColor(mul_color, false);
    }
    else {
      if (this._curr_add_color != add_color) this.SetAddColor(add_color, false);
    }
    // An inspector size edit is applied through SetSize, which updates both fields so this fires
    // only once.
    if (this._sprite_size != this.sprite_default_size)
    {
      this._sprite_size = this.sprite_default_size;
      this.SetSize(this._sprite_size.x, this._sprite_size.y);
    }
  }

  /// <summary>
  /// Set LHButton.
  /// </summary>
  public void setButton()
  {
    this._button = this.gameObject.GetComponent<LHButton>();
    if (this._button != null)
    {
      this._button.init(
        this.sprite_default_size, this.Anchor,
        new LHButton.MulColorDelegate(this.SetMulColor), new LHButton.AddColorDelegate(this.SetAddColor)
      );
    }
  }

  /// <summary>
  /// Set the texture of the sprite.
  /// </summary>
  /// <param name="tex">Texture2D sprite to set.</param>
  public void SetTexture(Texture2D tex, float w=0f, float h=0f)
  {
    // this == null also catches a component Unity has destroyed.
    if (tex == null || this == null) return;
    
    base.SetTexture(tex); // Call Simple sprite function.
    
    // A zero width or height means the texture's pixel size is used.
    if (w == 0f) w = tex.width;
    if (h == 0f) h = tex.height;
    this.SetSize(w, h);
    this.SetUVs(new Rect(0.0f, 0.0f, 1.0f, 1.0f));
    if (this.is_mul_color) this.SetMulColor(mul_color, true);
    else this.SetAddColor(add_color, true);
  } // SetTexture.

  public void setActive(bool isActive)
  {
    if (this._button != null) this._button.setActive(isActive);
  } // setActive.

  private void _shrinkSprite()
  {
    Vector2[] uv = this.gameObject.GetComponent<MeshFilter>().sharedMesh.uv;
    Vector2 one_pixel = new Vector2(1.0f / this.pixelsPerUV.x, 1.0f / this.pixelsPerUV.y);
    uv[0] += new Vector2(one_pixel.x, -one_pixel.y);
    uv[1] += new Vector2(one_pixel.x, one_pixel.y);
    uv[2] += new Vector2(-one_pixel.x, one_pixel.y);
    uv[3] += new Vector2(-one_pixel.x, -one_pixel.y);
    this.gameObject.GetComponent<MeshFilter>().sharedMesh.uv = uv;
  }

  /// <summary>
  /// Get position revision value when changing anchor.
  /// </summary>
  /// <returns>Position revision value.</returns>
  public Vector3 getAnchorRevision()
  {
    Vector3 revi_pos = Vector3.zero;
    Vector2 sprite_size = this.sprite_default_size;
    // A half-size offset from the anchor point to the sprite centre. UPPER_LEFT with size 100x50
    // gives (50, -25).
    float wrapped_val = 0.5f;
    switch (this.anchor)
    {
      case ANCHOR_METHOD.UPPER_LEFT: {
        revi_pos = new Vector3(
          sprite_size.x * wrapped_val,
          -sprite_size.y * wrapped_val
        );
        break;
      }
      case ANCHOR_METHOD.UPPER_CENTER: {
        revi_pos = new Vector3(
          0.0f,
          -sprite_size.y * wrapped_val
        );
        break;
      }
      case ANCHOR_METHOD.UPPER_RIGHT: {
        revi_pos = new Vector3(
          -sprite_size.x * wrapped_val,
          -sprite_size.y * wrapped_val
        );
        break;
      }
      case ANCHOR_METHOD.MIDDLE_LEFT: {
        revi_pos = new Vector3(
          sprite_size.x * wrapped_val,
          0.0f
        );
        break;
      }
      case ANCHOR_METHOD.MIDDLE_CENTER: {
        revi_pos = new Vector3(
          0.0f,
          0.0f
        );
        break;
      }
      case ANCHOR_METHOD.MIDDLE_RIGHT: {
        revi_pos = new Vector3(
          -sprite_size.x * wrapped_val,
          0.0f
        );
        break;
      }
      case ANCHOR_METHOD.BOTTOM_LEFT: {
        revi_pos = new Vector3(
          sprite_size.x * wrapped_val,
          sprite_size.y * wrapped_val
        );
        break;
      }
      case ANCHOR_METHOD.BOTTOM_CENTER: {
        revi_pos = new Vector3(
          0.0f,
          sprite_size.y * wrapped_val
        );
        break;
      }
      case ANCHOR_METHOD.BOTTOM_RIGHT: {
        revi_pos = new Vector3(
          -sprite_size.x * wrapped_val,
          sprite_size.y * wrapped_val
        );
        break;
      }
    }
    return revi_pos;
  } // getAnchorRevision.

  /// <summary>
  /// Color multiply and set to the sprite.
  /// </summary>
  /// <param name="col">Color to multiply.</param>
  public void SetMulColor(Color col, bool isDefaultChange=true)
  {
    this.is_mul_color = true;
    this.mul_color = col;
    if (this._button != null && isDefaultChange)
    {
      this._button.is_additive_color = false;
      this._button.default_sprite_color = this.mul_color;
    }
    if (this.m_spriteMesh != null)
    {
      // Only recorded once the mesh exists, so Update keeps retrying until it does.
      this._curr_mul_color = this.mul_color;
      // Halve addtive color because of the result of additive color over 1 is over 1.
      this.m_spriteMesh.UpdateColors(this.mul_color*0.5f);
    }
  } // SetMulColor.

  /// <summary>
  /// Color add and set to the sprite.
  /// </summary>
  /// <param name="col">Color to add.</param>
  public void SetAddColor(Color col, bool isDefaultChange=true)
  {
    this.is_mul_color = false;
    // Unlike the multiplied path, this is recorded even when there is no mesh yet.
    this._curr_add_color = this.add_color = col;
    if (this._button != null && isDefaultChange)
    {
      this._button.is_additive_color = true;
      this._button.default_sprite_color = this.add_color;
    }
    if (this.m_spriteMesh != null)
    {
      // Halve addtive color because of the result of additive color over 1 is over 1.
      this.m_spriteMesh.UpdateColors(this.half_color + this.add_color*0.5f);
    }
  } // SetAddColor.
  
  /// <summary>
  /// Only the field changes. Update pushes the new alpha to the mesh next frame.
  /// </summary>
  public void SetAlpha(float alpha)
  {
    if (this.is_mul_color)
    {
      this.mul_color.a = alpha;
    }
    else
    {
      this.add_color.a = alpha;
    }
  } // SetAlpha.

  /// <summary>
  /// Set the size of the sprite.
  /// </summary>
  /// <param name="w">Sprite width.</param>
  /// <param name="h">Sprite height.</param>
  public override void SetSize(float w, float h)
  {
    this._sprite_size = this.sprite_default_size = new Vector2(w, h);
    if (this._button != null)
    {
      this._button.updateColliderSize(this.sprite_default_size);
    }
    base.SetSize(w, h);
  } // SetSize.

  /// <summary>
  /// Change anchor and re-set the sprite.
  /// </summary>
  /// <param name="a">Anchor method.</param>
  public void ChangeAnchor(ANCHOR_METHOD a)
  {
    // The field is set first because SetAnchor reads it.
    this.anchor = a;
    if (this._button != null) this._button.updateAnchor(a);
    this.SetAnchor(this.anchor);
  } // ChangeAnchor.
}
