/*
 * Makes a GameObject pressable by giving it a UIButton child named "_BaseButton" (found or loaded
 * from Resources) with a BoxCollider sized and offset for the sprite's anchor. init must run
 * first; until then LateUpdate does nothing. In PRESS mode a press reaches cb_pressButton, which
 * switches the child to TAP mode with cb_pushButton. While in TAP mode, LateUpdate checks each
 * frame for the press ending and then calls _releaseButton, which restores PRESS mode. Each stage
 * tints through the color delegates given to init, may play an animation, and reports by
 * SendMessage to cb_object or else by the matching delegate.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("LHMenu/LHButton")] 
public class LHButton : MonoBehaviour
{
    /// <summary>
    /// Calls through these delegates omit the flag, so the delegate's default of false applies;
    /// LHCommonButton's setters then change the tint without overwriting default_sprite_color.
    /// </summary>
    public delegate void AddColorDelegate(Color col, bool isDefault = false);
    public delegate void MulColorDelegate(Color col, bool isDefault = false);
    public delegate void PushDelegate(LHButton btn);
    public delegate void PressDelegate(LHButton btn);
    public delegate void ReleaseDelegate(LHButton btn);

    public System.Collections.Hashtable data { get; set; }
    public int id { get; set; }
    
    /// <summary>
    /// When set and the stage's method name is non-empty, SendMessage is used and that stage's
    /// delegate is skipped.
    /// </summary>
    public GameObject cb_object;

    public bool is_animation;
    
    public AnimationClip push_anim_clip;
    public AnimationClip press_anim_clip;
    public AnimationClip release_anim_clip;
    
    public bool is_enabled = true;
    public string cb_push_method = string.Empty;
    public string cb_press_method = string.Empty;
    public string cb_release_method = string.Empty;
    public bool is_sound = true;
    /// <summary>
    /// Alpha 0, so when added as a tint it leaves transparency unchanged.
    /// </summary>
    public Color push_color = new Color(0.5f, 0.5f, 0.5f, 0f);
    public Color disabled_color = new Color(0.5f, 0.5f, 0.5f, 1f);

    public bool is_tutorial_use;

    /// <summary>
    /// Set by LHCommonButton to record which color mode and value _releaseButton restores.
    /// </summary>
    public bool is_additive_color { get; set; }
    public Color default_sprite_color { get; set; }

    private UIButton _button;
    private Animation _anim;

    private Vector2 _size;
    private SpriteRoot.ANCHOR_METHOD _anchor;
    
    private BoxCollider _collider;

    private Animation _clone_anim;

    private AddColorDelegate _changeAddColor;
    private MulColorDelegate _changeMulColor;
    
    private PushDelegate _pushDel;
    private PressDelegate _pressDel;
    private ReleaseDelegate _releaseDel;
    
    /// <summary>
    /// Name looked up among children and given to the instantiated UIButton; also the prefab name
    /// under _Prefab in Resources.
    /// </summary>
    private string _default_name{ get { return "_BaseButton"; } }
    private string _clone_name{ get { return "_CloseButton"; } }
    /// <summary>
    /// Fallbacks used when the matching push/press/release_anim_name field is empty.
    /// </summary>
    private string _default_push_anim_name = "PushButtonAnim";
    private string _default_press_anim_name = "PressButtonAnim";
    private string _default_release_anim_name = "ReleaseButtonAnim";
    public string push_anim_name;
    public string press_anim_name;
    public string release_anim_name;
    public void setPushDelegate(PushDelegate del)
    {
        _pushDel = del;
    }

    public void setPressDelegate(PressDelegate del)
    {
        _pressDel = del;
    }

    public void setReleaseDelegate(ReleaseDelegate del)
    {
        _releaseDel = del;
    }
    /// <summary>
    /// Tutorial mode disables non-tutorial buttons without touching is_enabled, so the mismatch
    /// check below re-enables them once the flag clears. Writing is_enabled directly also takes
    /// effect here on the next frame.
    /// </summary>
    public void LateUpdate()
    {
        if (_button == null) return;

        if (!is_tutorial_use && GameController.is_tutorial_flag)
        {
            _setButtonControl(false);
            return;
        }

        if (_button.controlIsEnabled != is_enabled)
        {
            _setButtonControl(is_enabled);
        }

        // TAP mode means a press is in progress; it ends once the child leaves ACTIVE or the left
        // mouse button is up.
        if (_button.whenToInvoke == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (_button.controlState != UIButton.CONTROL_STATE.ACTIVE || !Input.GetMouseButton(0))
            {
                _releaseButton();
            }
        }
    }

    /// <summary>
    /// LHCommonButton calls this from Awake. The UIButton's own renderer is hidden so only the
    /// owner sprite shows, and the child takes this object's layer.
    /// </summary>
    public void init(Vector2 size, SpriteRoot.ANCHOR_METHOD anchor, MulColorDelegate colorMulDel, AddColorDelegate colorAddDel)
    {
        _size = size;
        _anchor = anchor;

        
        _changeMulColor = colorMulDel;
        _changeAddColor = colorAddDel;

        _setButton();
        _setCollider(_button.gameObject);

        _button.renderer.enabled = false;
        _button.gameObject.layer = gameObject.layer;
        _button.whenToInvoke = POINTER_INFO.INPUT_EVENT.PRESS;
        _button.SetValueChangedDelegate(cb_pressButton);

        setActive(is_enabled);

        _setAnim();
    }

    public void setActive(bool isActive)
    {
        is_enabled = isActive;
        _setButtonControl(is_enabled);
    }

    /// <summary>
    /// Changes only the UIButton and the visuals, not is_enabled: white multiply tint when enabled,
    /// disabled_color when not, with a sibling LHText given matching state and color.
    /// </summary>
    private void _setButtonControl(bool isEnabled)
    {
        if (_button == null) return;

        _button.controlIsEnabled = isEnabled;

        
        if (_changeMulColor != null)
        {
            _changeMulColor(isEnabled ? Color.white : disabled_color);
        }

        var text = gameObject.GetComponent<LHText>();
        if (text != null)
        {
            text.is_button_enabled = isEnabled;
            if (!isEnabled)
            {
                text.setDisabledColor(disabled_color);
            }
            else
            {
                text.setDefaultColor();
            }
        }
    }

    /// <summary>
    /// Reuses an existing child or instantiates the prefab at this object's origin; a missing
    /// prefab reports a critical client error through AssertManager and leaves _button unset.
    /// </summary>
    private void _setButton()
    {
        var tran = transform.Find(_default_name);
        if (tran == null)
        {
            var prefab = Resources.Load(string.Format("_Prefab/{0}", _default_name), typeof(UIButton)) as UIButton;
            if(prefab == null)
            {
                AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_CLIENT_CRITICAL);
                return;
            }
            
            _button = Object.Instantiate(prefab) as UIButton;
            _button.transform.parent = transform;
            _button.transform.localPosition = Vector3.zero;
            _button.name = _default_name;
        }
        else
        {
            _button = tran.gameObject.GetComponent<UIButton>();
        }
    }

    private void _setCollider(GameObject obj)
    {
        _collider = obj.GetComponent<BoxCollider>();
        if (_collider == null)
        {
            _collider = obj.AddComponent<BoxCollider>();
        }

        _collider.size = new Vector3(_size.x, _size.y, 1f);
        _collider.center = _getAnchorRevision();
    }

    /// <summary>
    /// _anim stays null unless is_animation is set, which also blocks every animation branch below.
    /// </summary>
    private void _setAnim()
    {
        if (is_animation)
        {
            _anim = gameObject.GetComponent<Animation>();
        }
    }

    public void updateColliderSize(Vector2 size)
    {
        _size = size;
        
        _collider.size = _size;
        _collider.center = _getAnchorRevision();
    }
    public void updateAnchor(SpriteRoot.ANCHOR_METHOD anchor)
    {
        _anchor = anchor;
        _collider.center = _getAnchorRevision();
    }
    /// <summary>
    /// Switching back to PRESS mode first stops LateUpdate from releasing again on the next frame.
    /// The recorded default tint is then restored, the release callback and animation run, and a
    /// disabled button is finally re-tinted with disabled_color instead of keeping the default.
    /// </summary>
    private void _releaseButton()
    {
        _button.whenToInvoke = POINTER_INFO.INPUT_EVENT.PRESS;
        _button.SetValueChangedDelegate(cb_pressButton);

        if (!is_additive_color)
        {
            if (_changeMulColor != null)
            {
                _changeMulColor(default_sprite_color);
            }
        }
        else
        {
            if (_changeAddColor != null)
            {
                _changeAddColor(default_sprite_color);
            }
        }

        if (cb_object != null && !string.IsNullOrEmpty(cb_release_method))
        {
            cb_object.SendMessage(cb_release_method);
        }
        else if (_releaseDel != null)
        {
            _releaseDel(this);
        }

        if (is_animation 
            && _anim != null 
            && release_anim_clip != null)
        {
            var anim_name = !string.IsNullOrEmpty(release_anim_name) ? release_anim_name : _default_release_anim_name;
            _anim.Play(anim_name);
        }

        if (!_button.controlIsEnabled && _changeMulColor != null)
        {
            _changeMulColor(disabled_color);
        }
    }

    /// <summary>
    /// The child's next TAP event now goes to cb_pushButton. The push tint always uses the add
    /// delegate; with LHCommonButton this switches to add mode, e.g. sliced color (0.5,0.5,0.5,0.5)
    /// + (0.25,0.25,0.25,0) = (0.75,0.75,0.75,0.5) until release.
    /// </summary>
    protected void cb_pressButton(IUIObject button)
    {
        _button.whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
        _button.SetValueChangedDelegate(cb_pushButton);

        if (_changeAddColor != null)
        {
            _changeAddColor(push_color);
        }

        if (is_animation 
            && _anim != null 
            && press_anim_clip != null)
        {
            var anim_name = !string.IsNullOrEmpty(press_anim_name) ? press_anim_name : _default_press_anim_name;
            _anim.Play(anim_name);
        }

        if (cb_object != null && !string.IsNullOrEmpty(cb_press_method))
        {
            cb_object.SendMessage(cb_press_method);
        }
        else if (_pressDel != null)
        {
            _pressDel(this);
        }
    }
    
    /// <summary>
    /// GameController.is_button_active is a global gate: the first push clears it, so every
    /// button's push is ignored until other code sets it again. Pushes on inactive objects are
    /// dropped.
    /// </summary>
    protected void cb_pushButton(IUIObject button)
    {
        if(!GameController.is_button_active || !gameObject.activeInHierarchy){
            return;
        }

        GameController.is_button_active = false;

        if (is_animation
            && _anim != null
            && push_anim_clip != null)
        {
            StartCoroutine(_playPushAnim());
        }

        if (is_sound)
        {
            SoundManager.instance.playSe(SoundManager.SeType.SceneChange);
        }
        
        if (cb_object != null && !string.IsNullOrEmpty(cb_push_method))
        {
            cb_object.SendMessage(cb_push_method);
        }
        else if (_pushDel != null)
        {
            _pushDel(this);
        }
    }

    /// <summary>
    /// Instantiating the Animation copies its whole GameObject, which plays the push clip at -0.1
    /// local z. The copy takes the sprite's current animation and has its LHButton and LHText
    /// released. Once the clip ends it is destroyed; the field then compares equal to null, so the
    /// next push builds a fresh clone.
    /// </summary>
    private IEnumerator _playPushAnim()
    {
        if (_clone_anim == null)
        {
            _clone_anim = Object.Instantiate(_anim) as Animation;
            _clone_anim.transform.parent = transform;
            _clone_anim.transform.localPosition = new Vector3(0f,0f,-0.1f);

            LHSpriteManager sprite = gameObject.GetComponent<LHSpriteManager>();
            if (sprite != null)
            {
                _clone_anim.gameObject.GetComponent<LHSpriteManager>().setAnim(sprite.curr_anim_name_id, sprite.curr_anim_id);
            }


            if (_clone_anim.gameObject.GetComponent<LHButton>() != null)
            {
                _clone_anim.gameObject.GetComponent<LHButton>().release();
            }

            if (_clone_anim.gameObject.GetComponent<LHText>() != null)
            {
                _clone_anim.gameObject.GetComponent<LHText>().release();
            }
        }

        var animName = !string.IsNullOrEmpty(push_anim_name) ? push_anim_name : _default_push_anim_name;
        _clone_anim.Play(animName);
        
        while (_clone_anim.isPlaying)
        {
            yield return 0;
            if (_clone_anim == null) break;
        }

        Object.Destroy(_clone_anim.gameObject);
   }

    /// <summary>
    /// Moves the collider center from the pivot to the sprite's middle: size (100,40) with
    /// UPPER_LEFT gives (50,-20). Unlisted anchors give zero.
    /// </summary>
    private Vector3 _getAnchorRevision()
    {
        var anchor = Vector3.zero;
        var rate = 0.5f;
        switch (_anchor)
        {
            case SpriteRoot.ANCHOR_METHOD.UPPER_LEFT:
                anchor = new Vector3(_size.x * rate, -_size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.UPPER_CENTER:
                anchor = new Vector3(0f, -_size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT:
                anchor = new Vector3(-_size.x * rate, -_size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT:
                anchor = new Vector3(_size.x * rate, 0f);
                break;
            case SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER:
                anchor = new Vector3(0f, 0f);
                break;
            case SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT:
                anchor = new Vector3(-_size.x * rate, 0f);
                break;
            case SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT:
                anchor = new Vector3(_size.x * rate, _size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER:
                anchor = new Vector3(0f, _size.y * rate);
                break;
            case SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT:
                anchor = new Vector3(-_size.x * rate, _size.y * rate);
                break;
        }
        return anchor;
    }

    /// <summary>
    /// Removes the UIButton child and this component, as done on push-animation clones.
    /// </summary>
    public void release()
    {
        if (transform.Find(_default_name) != null)
        {
            Object.Destroy(transform.Find(_default_name).gameObject);
        }
        Object.Destroy(this);
    }

}
