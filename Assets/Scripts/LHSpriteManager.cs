/*
 * Extends PackedSprite so one component drives a plain sprite, or hands init, color, size and
 * anchor work to an LHSliced, LHNumber, LHText or LHButton on the same object. Awake finds those
 * components once and initialises them; LHSliced or LHNumber take over coloring by clearing
 * _is_sprite_root. Colors are kept in a multiply or add mode and written at half strength. Update
 * polls the public color and size fields and reapplies them when they differ from the last applied
 * values, so inspector edits show at run time.
 */
using UnityEngine;

[AddComponentMenu("LHMenu/LHSpriteManager")]
public class LHSpriteManager : PackedSprite
{
    public bool is_shrink;       // スプライトシェイプを縮めるか（小さくすると背景入りが解決できる）

	private LHButton _button;
	private LHText _text;
	private LHSliced _sliced;
    private LHNumber _number;
    
    /// <summary>
    /// Requested draw size; Update compares it with _sprite_size and resizes when it changes.
    /// </summary>
    public Vector2 sprite_default_size = Vector2.zero;      // スプライトデフォルトサイズ
    private Vector2 _sprite_size = Vector2.zero;		    // スプライトサイズ
    public bool is_mul_color = true;                                                // マルチカラーかアドカラーか
    public Color mul_color = Color.white;                                           // スプライトのカラー
    public Color add_color = Color.clear;                                           // スプライト加算色
    /// <summary>
    /// Last color actually applied; set only when a target accepted it, so Update keeps retrying
    /// while none has.
    /// </summary>
    private Color _curr_mul_color = Color.clear;                                    // 現在のマルチカラー値
    private Color _curr_add_color = Color.clear;                                    // 現在のアドカラー値

    public string curr_anim_name { get; private set; }							// 現在再生しているアニメの名前
	public int curr_anim_name_id { get; private set; }							// 現在再生しているアニメの名前
	public int curr_anim_id { get; private set; }								// 現在再生しているアニメのid
	
	/// <summary>
	/// (0.5, 0.5, 0.5, 0.5), the neutral base that add colors are mixed onto.
	/// </summary>
	public Color half_color { get {return Color.white / 2; } }	                // 半分カラー

    /// <summary>
    /// Frame size in pixels: pixelsPerUV times the frame's UV width and height, filled in Awake.
    /// </summary>
    public Vector2 get_local_size = Vector2.zero;
    public Rect frame_info{ get { return frameInfo.uvs;} }

    /// <summary>
    /// True while the base sprite mesh is colored; setSliced and setNumber set it false so color
    /// calls go to those components.
    /// </summary>
    private bool _is_sprite_root = true;

    protected override void Awake()
    {
        base.Awake();
        curr_anim_name = "-NONAME-";
        curr_anim_name_id = -1;
        curr_anim_id = -1;
        _sprite_size = sprite_default_size;

        // サイズを求める
        get_local_size = new Vector2(pixelsPerUV.x*frameInfo.uvs.width, pixelsPerUV.y*frameInfo.uvs.height);

        // if any component, init
        setText();
        // Each set call looks up its component and returns when it is absent.
        setButton();
        setSliced();
        setNumber();

        // UVのせいでマージンが入ってしまうのかもしれないので縮めてみる
        if(is_shrink)_shrinkSprite();

        // isDefaultChange true also stores the starting color as the button's default.
        if(is_mul_color)SetMulColor(mul_color, true);
        else SetAddColor(add_color, true);
    }

    // Update is called once per frame
    public void Update()
    {
        // Compared against the last applied value, so a direct change to mul_color or add_color
        // takes effect on the next frame.
        if (is_mul_color)
        {
            if (_curr_mul_color != mul_color) SetMulColor(mul_color, false);
        }
        else
        {
            if (_curr_add_color != add_color) SetAddColor(add_color, false);
        }

        if(_sprite_size != sprite_default_size)
        {
            // The size setters also write sprite_default_size, with the same values here, so this
            // branch runs once per change.
            _sprite_size = sprite_default_size;
            if (_sliced == null) SetSize(_sprite_size.x, _sprite_size.y);
            else SetSlicedSize(_sprite_size.x, _sprite_size.y);
        }
    }

	/*
		Init Button
	 */
	public void setButton(){
		_button = this.gameObject.GetComponent<LHButton>();
        if(_button == null)return;
		// The button receives SetMulColor and SetAddColor as delegates and recolors this sprite
		// through them.
		_button.init(sprite_default_size, anchor, new LHButton.MulColorDelegate(SetMulColor), new LHButton.AddColorDelegate(SetAddColor));
	}

	/*
		Init Sliced
	 */
	public void setSliced(){
		_sliced = this.gameObject.GetComponent<LHSliced>();
        if(_sliced == null)return;
		// frame_info is the frame's UV rect, and pixelsPerUV serves as the texture's pixel size
		// for the border conversions.
		_sliced.setData(frame_info, sprite_default_size, _getColor(), pixelsPerUV, anchor);		// creating mesh
		_sliced.init();
        _is_sprite_root = false;
	}

	/*
		Init Text
	 */
	public void setText(){
		_text = this.gameObject.GetComponent<LHText>();
        if(_text == null)return;
		_text.init();
	}

    /*
		Init Number
	 */
    public void setNumber()
    {
        _number = this.gameObject.GetComponent<LHNumber>();
        if (_number == null) return;
        _number.init(this);
        _is_sprite_root = false;
    }

	public void setAnim(int animNameId = 0, int animId = 0)
	{
		// Repeat calls with the same pair do nothing, so this can be called every frame.
		if(curr_anim_name_id == animNameId && curr_anim_id == animId)return;
			
        // Playing then pausing at once shows the chosen animation without running it; the name is
        // reset because this overload works by id.
        PlayAnim(animNameId, animId);
        PauseAnim();
            
        curr_anim_name_id = animNameId;
        curr_anim_name = "-NONAME-";
        curr_anim_id = animId;
	}

	public void setAnim(string animName = "", int animId = 0)
	{
		if(curr_anim_name == animName && curr_anim_id == animId)return;
			
        PlayAnim(animName, animId);
        PauseAnim();
            
        curr_anim_name = animName;
        curr_anim_id = animId;
	}

    public void setNumberValue(int number)
    {
        if (_number != null) _number.setNumber(number);
    }

	public void setTextValue(string textString)
    {
		if (_text != null) _text.setTextValue(textString);
	}

    public void setActive(bool isActive)
    {
        if (_button != null) _button.setActive(isActive);
    }

	/**
		shrink - Uvのせいでマージン入ってしまうときは狭めて入りを防止
	 */ 
	private void _shrinkSprite()
	{
		Vector2[] uvs = this.gameObject.GetComponent<MeshFilter>().sharedMesh.uv;
		// One pixel in UV units on each axis.
		Vector2 shrink_value = new Vector2(1/pixelsPerUV.x, 1/pixelsPerUV.y);

		// Each of the first four UVs moves one pixel toward the centre; by the signs, 0 is top
		// left, 1 bottom left, 2 bottom right, 3 top right. Mesh.uv returns a copy, so the array
		// is written back below.
		uvs[0] += new Vector2(shrink_value.x, -shrink_value.y);        // 前回と変えて対角線的に外に広げ中心に寄せる
		uvs[1] += new Vector2(shrink_value.x, shrink_value.y);
		uvs[2] += new Vector2(-shrink_value.x, shrink_value.y);
		uvs[3] += new Vector2(-shrink_value.x, -shrink_value.y);

		this.gameObject.GetComponent<MeshFilter>().sharedMesh.uv = uvs;
	}

    /**
		色取得
     */
	private Color _getColor(){
		Color vColor;
        // Example: mul white gives (0.5, 0.5, 0.5, 0.5); add red (1, 0, 0, 1) gives (1, 0.5, 0.5,
        // 1); add clear gives plain half gray.
        if(is_mul_color)vColor = mul_color * 0.5f;
        else  vColor = half_color + add_color * 0.5f;
        return vColor;
    }

    /**
		get anchor revision
     */
    public Vector3 getAnchorRevision()
    {
		// Same mapping as LHSliced's anchor offset, taken from sprite_default_size: half the size
		// toward the anchored side.
		Vector3 ans = Vector3.zero;
		Vector2 sprite_size = sprite_default_size;
		float hHalf = 0.5f;
		switch(anchor)
		{
		case SpriteRoot.ANCHOR_METHOD.UPPER_LEFT:		ans = new Vector3( sprite_size.x * hHalf, -sprite_size.y * hHalf, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.UPPER_CENTER:		ans = new Vector3( 0 , -sprite_size.y * hHalf, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT:		ans = new Vector3(-sprite_size.x * hHalf, -sprite_size.y * hHalf, 0);	break;
		case SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT:		ans = new Vector3( sprite_size.x * hHalf, 0, 0);	break;
		case SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER:	ans = new Vector3( 0, 0, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT:		ans = new Vector3(-sprite_size.x * hHalf, 0, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT:		ans = new Vector3( sprite_size.x * hHalf, sprite_size.y * hHalf, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER:	ans = new Vector3( 0, sprite_size.y * hHalf, 0);	break; 
		case SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT:		ans = new Vector3(-sprite_size.x * hHalf, sprite_size.y * hHalf, 0);	break;
		}
		return ans;
    }

	/*
		set color (override)
	*/
	public void SetMulColor (Color col, bool isDefaultChange=true){
        is_mul_color = true;
        mul_color = col;

        // Calls with isDefaultChange false, as Update makes, change the shown color without
        // touching the button's default.
        if(_button != null && isDefaultChange)
        {
            _button.is_additive_color = false;
            _button.default_sprite_color = mul_color;
        }

        // if any component, change color
        if (_is_sprite_root) {
            // The base mesh is used only while _is_sprite_root; otherwise LHSliced wins over
            // LHNumber. _curr_mul_color moves only when a target was updated, so Update retries
            // while m_spriteMesh is null.
            if (m_spriteMesh != null) { 
                _curr_mul_color = mul_color;
                m_spriteMesh.UpdateColors(mul_color * 0.5f);
            }
        }
        else if (_sliced != null)
        {
            _curr_mul_color = mul_color;
            // is_mul_color is already true here, so _getColor yields mul_color * 0.5, the same
            // value the base mesh path uses.
            _sliced.setColor(_getColor());
        }
        else if (_number != null)
        {
            _curr_mul_color = mul_color;
            _number.setMulColor();
        }
    }

    /*
		set color (override)
	*/
	public void SetAddColor (Color col, bool isDefaultChange=true){
        is_mul_color = false;
        add_color = col;

        if(_button != null && isDefaultChange)
        {
            _button.is_additive_color = true;
            _button.default_sprite_color = add_color;
        }

        // if any component, change color
        if (_is_sprite_root)
        {
            if (m_spriteMesh != null)
            {
                _curr_add_color = add_color;
                // Same value _getColor gives in add mode, so all three targets show the same
                // result.
                m_spriteMesh.UpdateColors(half_color + add_color * 0.5f);
            }
        }
        else if (_sliced != null)
        {
            _curr_add_color = add_color;
            _sliced.setColor(_getColor());
        }
        else if (_number != null)
        {
            _curr_add_color = add_color;
            _number.setAddColor();
        }
    }

	public override void SetColor(Color col)
	{   
        // The raw color is passed on without halving, unlike SetMulColor and SetAddColor.
        color = col;
        if(_sliced != null)
        {
            _sliced.setColor(col);
        }
        else if(_number != null)
        {
            _number.setColor();
        }
        else base.SetColor(col);
    }

	public override void SetSize(float w, float h){
        if(_sliced != null)
        {
            SetSlicedSize(w, h);
        }
		else{
			// Both width/height and sprite_default_size change, so Update sees no difference next
			// frame.
			width = sprite_default_size.x = w;
			height = sprite_default_size.y = h;
            // With LHNumber the size is stored, but neither the collider nor the base mesh is
            // resized.
            if (_number != null) return;
            if (_button != null) _button.updateColliderSize(sprite_default_size);
			base.SetSize(w, h);
		}
	}

	public void SetSlicedSize(float w, float h){
		width = sprite_default_size.x = w;
		height = sprite_default_size.y = h;
		if(_sliced == null)return;
		_sliced.setSize(sprite_default_size);
	}

	public void SetTexture(Texture2D tex, float w = -1f, float h = -1f){
		if(tex==null)return;
		base.SetTexture(tex);
		// Negative w or h means use the texture's pixel size; the UVs are then set to cover the
		// whole texture.
		if(w<0)w = tex.width;
		if(h<0)h = tex.height;
		SetSize(w,h);
		SetUVs(new Rect(0,0,1,1));
	}

	public void ChangeAnchor(SpriteRoot.ANCHOR_METHOD a){
        anchor = a;
        // The button follows first; then exactly one of the sliced mesh, the number, or the base
        // sprite is re-anchored.
        if(_button != null)_button.updateAnchor(a);

        if (_sliced != null) _sliced.setAnchor(a);
        else if(_number != null) _number.setAnchor();
		else SetAnchor(anchor);
	}

    public void setPushDelegate(LHButton.PushDelegate del)
    {
        // These delegate and button id/data setters do nothing when no LHButton is present.
        if (_button != null) _button.setPushDelegate(del);
    }

    public void setPressDelegate(LHButton.PressDelegate del)
    {
        if (_button != null) _button.setPressDelegate(del);
    }

    public void setReleaseDelegate(LHButton.ReleaseDelegate del)
    {
        if(_button != null)_button.setReleaseDelegate(del);
    }

    // ボタンにIDを設定する
    public void setButtonId(int id)
    {
        if (_button != null) _button.id = id;
    }

    // ボタンにデータを設定する
    public void setButtonData(System.Collections.Hashtable data)
    {
        if (_button != null) _button.data = data;
    }
}
