/*
 * A SimpleSprite that draws a common button from a per-color texture and keeps its LHButton,
 * LHSliced and LHText parts in step. Awake loads the texture into its own material copy,
 * initialises text, button and sliced parts, then applies the starting tint. The button receives
 * SetMulColor and SetAddColor as its color callbacks. Size, anchor and color changes made through
 * this class are forwarded to the collider and the sliced image. Update also applies edits made
 * directly to the public color and size fields.
 */
using UnityEngine;

[AddComponentMenu("LHMenu/LHCommonButton")] 
public class LHCommonButton : SimpleSprite
{
    public enum ColorType
    {
        GREEN,
        BLUE,
        RED,
        ORANGE,
        WHITE,
        YELLOW,
        YELLOW_LIGHT,
        GRAY,
        LIGHTGRAY,
        BIG,
        NUM
    }

    public ColorType color_type;
    
    public Material button_material;

    private Texture2D _button_tex;
    private LHButton _button;
    private LHSliced _sliced;
    private LHText _text;

    public Vector2 sprite_default_size = Vector2.zero;
    private Vector2 _sprite_size = Vector2.zero;

    public bool is_mul_color = true;
    public Color mul_color = Color.white;
    public Color add_color = Color.clear;
    private Color _curr_mul_color = Color.clear;
    private Color _curr_add_color = Color.clear;

    private string _texture_format = "_Texture/CommonButton/button_{0}";

    /// <summary>
    /// Grey at half strength including alpha: (0.5,0.5,0.5,0.5).
    /// </summary>
    public Color half_color{
        get{ return Color.white * 0.5f;}
    }

    /// <summary>
    /// The texture is loaded before _setSliced reads its width and height, and the button exists
    /// before the tint below records its default color. The text is initialised before
    /// LHButton.init sets its enabled state.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        _setTexture();
        _sprite_size = sprite_default_size;

        _setText();
        _setButton();
        _setSliced();

        if (is_mul_color)
        {
            SetMulColor(mul_color);
        }
        else
        {
            SetAddColor(add_color);
        }
    }

    /// <summary>
    /// Polls the public fields so outside edits apply; the setters update the _curr_ copies, so
    /// their own changes do not fire again. Passing false leaves the button's restore color as it
    /// was.
    /// </summary>
    public void Update()
    {
        if (is_mul_color)
        {
            if (_curr_mul_color != mul_color)
            {
                SetMulColor(mul_color, false);
            }
        }
        else
        {
            if (_curr_add_color != add_color)
            {
                SetAddColor(add_color, false);
            }
        }

        if (_sprite_size != sprite_default_size)
        {
            _sprite_size = sprite_default_size;
            SetSize(_sprite_size.x, _sprite_size.y);
        }
    }

    public void setActive(bool isActive)
    {        
        if (_button != null)
        {
            _button.setActive(isActive);
        }
    }

    public void changeType(ColorType type)
    {
        color_type = type;
        _setTexture();
    }

    /// <summary>
    /// Same offset as LHButton's collider center, from sprite_default_size: (120,60) with
    /// BOTTOM_RIGHT gives (-60,30).
    /// </summary>
    public Vector3 getAnchorRevision()
    {
        var revision = Vector3.zero;
        var size = sprite_default_size;
        var rate = 0.5f;
        switch (anchor)
        {
            case SpriteRoot.ANCHOR_METHOD.UPPER_LEFT:
                revision = new Vector3(size.x * rate, -size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.UPPER_CENTER:
                revision = new Vector3(0f, -size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT:
                revision = new Vector3(-size.x * rate, -size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT:
                revision = new Vector3(size.x * rate, 0f);
                break;
            case SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER:
                revision = new Vector3(0f, 0f);
                break;
            case SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT:
                revision = new Vector3(-size.x * rate, 0f);
                break;
            case SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT:
                revision = new Vector3(size.x * rate, size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER:
                revision = new Vector3(0f, size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT:
                revision = new Vector3(-size.x * rate, size.y * rate);
                break;
        }
        return revision;
    }

    /// <summary>
    /// With isDefaultChange the color also becomes the one the button restores on release; the
    /// sliced image receives the halved value from _getColor.
    /// </summary>
    public void SetMulColor(Color col, bool isDefaultChange = true)
    {
        is_mul_color = true;
        _curr_mul_color = mul_color = col;

        if (_button != null && isDefaultChange)
        {
            _button.is_additive_color = false;
            _button.default_sprite_color = mul_color;
        }
        
        if (_sliced != null)
        {
            _sliced.setColor(_getColor());
        }
    }
    
    public void SetAddColor(Color col, bool isDefaultChange = true)
    {
        is_mul_color = false;
        _curr_add_color = add_color = col;
    
        if (_button != null && isDefaultChange)
        {
            _button.is_additive_color = true;
            _button.default_sprite_color = add_color;
        }

        if (_sliced != null)
        {
            _sliced.setColor(_getColor());
        }
    }

    public void setTextValue(string textString)
    {
        if (_text != null)
        {
            _text.setTextValue(textString);
        }
    }

    /// <summary>
    /// Both size fields are set first so Update sees no change to apply.
    /// </summary>
    public override void SetSize (float w, float h)
    {
        _sprite_size = sprite_default_size = new Vector2(w, h);
        
        if (_button != null)
        {
            _button.updateColliderSize(sprite_default_size);
        }

        if (_sliced != null)
        {
            _sliced.setSize(sprite_default_size);
        }

        base.SetSize(w, h);
    }

    public void ChangeAnchor(SpriteRoot.ANCHOR_METHOD a)
    {
        anchor = a;
        
        if (_button != null)
        {
            _button.updateAnchor(a);
        }

        if (_sliced != null)
        {
            _sliced.setAnchor(a);
        }

        this.SetAnchor(anchor);
    }
    
    private void _setButton()
    {
        _button = gameObject.GetComponent<LHButton>();
        if (_button != null)
        {
            _button.init(sprite_default_size, this.Anchor, SetMulColor, SetAddColor);
        }
    }

    private void _setSliced()
    {
        _sliced = gameObject.GetComponent<LHSliced>();
        if (_sliced == null) return;
        _sliced.setData(new Rect(0f, 0f, 1f, 1f), sprite_default_size, _getColor(), new Vector2(_button_tex.width, _button_tex.height), anchor);
        _sliced.init();
    }
    
    private void _setText()
    {
        _text = gameObject.GetComponent<LHText>();
        if (_text == null) return;
        _text.init();
    }

    /// <summary>
    /// The enum's int value picks the file: RED (2) loads "_Texture/CommonButton/button_2". Each
    /// call makes a new material copy, so SetTexture does not alter the shared button_material. A
    /// missing texture leaves the material as it was.
    /// </summary>
    private void _setTexture()
    {
        _button_tex = Resources.Load(string.Format(_texture_format, (int)color_type), typeof(Texture2D)) as Texture2D;
        if (_button_tex == null) return;

        renderer.sharedMaterial = Object.Instantiate(button_material) as Material;
        renderer.sharedMaterial.SetTexture("_MainTex", _button_tex);
    }
    
    /// <summary>
    /// Mul mode: mul_color * 0.5, so white gives (0.5,0.5,0.5,0.5). Add mode: half_color +
    /// add_color * 0.5, so clear gives half_color.
    /// </summary>
    private Color _getColor()
    {
        Color ret;
        if (is_mul_color)
        {
            ret = mul_color * 0.5f;
        }
        else
        {
            ret = half_color + add_color * 0.5f;
        }
        return ret;
    }
}
