/*
 * Holds a string and a display color, and remembers the color used while enabled. init stores the
 * current color as that default, and setTextColor changes it. setDisabledColor applies another
 * color until setDefaultColor restores the default.
 */
using UnityEngine;

[AddComponentMenu("LHMenu/LHText")] 
public class LHText : MonoBehaviour
{
    public string text = string.Empty;          // 表示する文字列
    public Color text_color = Color.white;      // 現在の文字色

    public bool is_button_enabled { get; set; } = true;    // ボタンが有効か

    private Color _default_color = Color.white; // ボタン有効時の文字色

    public string Text
    {
        get { return text; }
        set { setTextValue(value); }
    }

    public void init()
    {
        _default_color = text_color;
    }

    public void setTextValue(string textString)
    {
        text = textString;
    }

    // 有効時の文字色を変える（ボタンが無効なら無効色のまま）
    public void setTextColor(Color col)
    {
        _default_color = col;
        // While disabled, only the stored default changes, so the disabled color stays until
        // setDefaultColor.
        if (is_button_enabled)
        {
            text_color = col;
        }
    }

    public void setDefaultColor()
    {
        text_color = _default_color;
    }

    public void setDisabledColor(Color col)
    {
        text_color = col;
    }

    public void release()
    {
        // Removes only this component; the GameObject stays.
        Object.Destroy(this);
    }
}
