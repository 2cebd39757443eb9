/*
 * Lays out one popup instance. setSize applies the window and button sizes, where zero means the
 * inspector defaults, and caps the text width. init sets the text and switches to either a single
 * centred OK button or a button pair, wiring the press delegates. Button Y positions are computed
 * from the current window and button sizes, so setSize must run before init or setButtonOffset;
 * PostPopUpWindowManager does this in _openWindow.
 */
using UnityEngine;

public class PostPopupWindow : MonoBehaviour
{
    public LHSpriteManager window;
    public Animation anim;
    public GameObject positive_obj;
    public GameObject negative_obj;
    public SpriteText popup_text;

    // 初期設定のウィンドウサイズ
    public Vector2 default_window_size = new Vector2(300F, 200F);

    // 初期設定のボタンサイズ
    public Vector2 default_button_size = new Vector2(100F, 50F);

    // window中のボタン位置のオフセット
    public Vector2 button_pos_offset = new Vector2(10, 10);

    // 設定されるウィンドウサイズ
    private Vector2 _window_size;

    // 設定されるボタンサイズ
    private Vector2 _button_size;

    // サイズ指定メソッド、指定がなければデフォルトサイズで表示
    public void setSize(Vector2 windowSize = default(Vector2), Vector2 buttonSize = default(Vector2))
    {
        // A zero vector means the default, e.g. passing Vector2.zero gives a 300 by 200 window
        // unless the inspector changes the default.
        _window_size = windowSize == Vector2.zero ? default_window_size : windowSize;
        _button_size = buttonSize == Vector2.zero ? default_button_size : buttonSize;


        // ウィンドウのサイズ設定
        window.SetSlicedSize(_window_size.x, _window_size.y);

        // ボタンのサイズ設定
        setButtonSize(_button_size);

        // ポップアップの中のウィンドウサイズからはみ出さないように幅調整
        popup_text.maxWidth = _window_size.x * 0.9F;
    }

    public void init(string mainText , LHButton.PushDelegate cb_pos, LHButton.PushDelegate cb_neg = null)
    {
        popup_text.Text = mainText;

        // A null negative callback chooses the single-button layout, which destroys the negative
        // button.
        if (cb_neg == null)
        {
            setSingleButton();
        }
        else
        {
            setDoubleButton();
        }

        positive_obj.GetComponent<LHButton>().setPushDelegate(cb_pos);

        if (cb_neg != null)
        {
            negative_obj.GetComponent<LHButton>().setPushDelegate(cb_neg);
        }
    }


    // ダブルボタン共通
    private void setDoubleButton()
    {
        // Only sets the two labels; the buttons keep the positions they already have unless
        // setButtonOffset is called.
        setButtonText(TextManager.getText("guild_grant_positive"), TextManager.getText("guild_grant_negative"));
    }

    // positive, nagativeボタンにオフセットを足す
    public void setButtonOffset(Vector2 offset)
    {
        Vector3 pos = transform.position;
        button_pos_offset = offset;
        positive_obj.transform.position = new Vector3(
            pos.x + _button_size.x * 0.5F + button_pos_offset.x,
            calcButtonYPos(),
            positive_obj.transform.position.z);

        negative_obj.transform.position = new Vector3(
            pos.x - _button_size.x * 0.5F - button_pos_offset.x,
            calcButtonYPos(),
            negative_obj.transform.position.z);
    }

    /// <summary>
    /// Centres the positive button horizontally, labels it OK and removes the negative button.
    /// </summary>
    private void setSingleButton()
    {
        Vector3 pos = transform.position;
        positive_obj.transform.position = new Vector3(
            pos.x,
            calcButtonYPos(),
            positive_obj.transform.position.z);

        setButtonText(TextManager.getText("common_button_ok"), null);

        if (negative_obj != null)
        {
            Destroy(negative_obj);
        }
    }


    private float calcButtonYPos()
    {
        // Returns the window bottom plus half a button plus the offset. With centre y 0, window
        // height 200, button height 50 and offset 10: 0 - 100 + 25 + 10 = -65.
        return transform.position.y - _window_size.y / 2 + _button_size.y / 2 + button_pos_offset.y;
    }

    public void setButtonText(string posText, string negText = null)
    {
        positive_obj.GetComponent<LHText>().setTextValue(posText);

        // Null or empty text leaves the negative label as it is.
        if (!string.IsNullOrEmpty(negText))
        {
            negative_obj.GetComponent<LHText>().setTextValue(negText);
        }
    }

    public void setButtonSize(Vector2 size)
    {
        _button_size = size;
        positive_obj.GetComponent<LHCommonButton>().SetSize(_button_size.x, _button_size.y);

        // Skips the negative button when it is missing, e.g. after the single-button layout
        // removed it.
        if (negative_obj != null)
        {
            negative_obj.GetComponent<LHCommonButton>().SetSize(_button_size.x, _button_size.y);
        }
    }

    // ポップアップテキストのサイズ変更
    public void setTextSize(float size)
    {
        popup_text.SetCharacterSize(size);
    }
}
