/*
 * Singleton that keeps one PostPopupWindow instance. The show methods instantiate the prefab only
 * when no window is active, then _openWindow plays the open animation, blocks touches globally and
 * routes the window's buttons to cb_pushPositive and cb_pushNegative. Callbacks from setCallback
 * wait in cb_pos and cb_neg. With destroy enabled, a press closes the window and runs the callback
 * after the close animation; otherwise the callback runs once while the window stays open.
 * _destroy restores touch input and clears all state.
 */
using UnityEngine;
using System.Collections;

public class PostPopUpWindowManager : MonoBehaviour
{
    public delegate void PushDelegate();

    /// <summary>
    /// Set in Awake, so the most recently awakened manager becomes the instance.
    /// </summary>
    public static PostPopUpWindowManager Instance { get; private set; }
    public bool is_active { get; private set; }


    public PostPopupWindow popup_window;
    private PushDelegate cb_pos;
    private PushDelegate cb_neg;
    private PostPopupWindow _popup_window;
    /// <summary>
    /// Chosen on each open; defaults to true.
    /// </summary>
    private bool _is_destroy = true;


    void Awake()
    {
        Instance = this;
    }

    //================================
    // 単独ボタンウィンドウ表示
    public void singleButtonPopup(string mainText, bool isDestroy = true,
        Vector2 windowSize = default(Vector2), Vector2 buttonSize = default(Vector2))
    {
        if (!is_active)
        {
            _popup_window = Instantiate(popup_window) as PostPopupWindow;
        }

        _openWindow(mainText, false, isDestroy, windowSize, buttonSize);
    }


    //================================
    // ２ボタンウィンドウ表示
    public void doubleButtonPopup(string mainText, bool isDestroy = true,
        Vector2 windowSize = default(Vector2), Vector2 buttonSize = default(Vector2))
    {
        if (!is_active)
        {
            _popup_window = Instantiate(popup_window) as PostPopupWindow;
        }

        _openWindow(mainText, true, isDestroy, windowSize, buttonSize);
    }

    //================================
    // ポップアップ共通オープン処理
    // パラメータ mainText ウィンドウ内で表示するテキスト文字列
    private void _openWindow(string mainText, bool isDouble, bool isDestroy = true,
        Vector2 windowSize = default(Vector2), Vector2 buttonSize = default(Vector2))
    {
        // Returns without opening if there is no window instance.
        if (_popup_window == null) return;

        // ウィンドウ表示
        _popup_window.anim.Play("OpenWindow");

        // 各パラメータの初期化
        _is_destroy = isDestroy;
        is_active = true;
        // Touch stays disabled until _destroy finishes.
        TouchManager.is_touch_enabled = false;

        _popup_window.setSize(windowSize, buttonSize);

        // Single windows get only the positive handler, which makes PostPopupWindow use its
        // one-button layout.
        if (isDouble)
        {
            _popup_window.init(mainText, cb_pushPositive, cb_pushNegative);
        }
        else
        {
            _popup_window.init(mainText, cb_pushPositive);
        }
    }

    //================================
    // ポジティブが押された時の動き
    public void cb_pushPositive(LHButton btn)
    {
        // With destroy, the callback (possibly null) is deferred until the close animation ends.
        // Without destroy, a null callback just closes the window. Otherwise the callback is
        // cleared before it is invoked, so a second press closes the window instead of running it
        // again.
        if (_is_destroy)
        {
            windowDestroy(cb_pos);
        }
        else
        {
            if(cb_pos == null)
            {
                windowDestroy();
                return;
            }

            PushDelegate del = cb_pos;
            cb_pos = null;
            del.Invoke();
        }
    }

    //================================
    // ネガティブが押された時の動き
    public void cb_pushNegative(LHButton btn)
    {
        if (_is_destroy)
        {
            // Mirrors the positive path using cb_neg.
            windowDestroy(cb_neg);
        }
        else
        {

            if (cb_neg == null)
            {
                windowDestroy();
                return;
            }
            
            PushDelegate del = cb_neg;
            cb_neg = null;
            del.Invoke();
        }
    }

    //================================
    // 両押しのコールバックをセット
    // cbNegativeは単独ウィンドウではnullのまま
    public void setCallback(PushDelegate cbPositive, PushDelegate cbNegative = null)
    {
        cb_pos = cbPositive;
        cb_neg = cbNegative;
    }

    //================================
    // ウィンドウ・ボタンのサイズを指定する
    // 引数が指定されていなければデフォルトのサイズになる
    public void setSize(Vector2 windowSize = default(Vector2), Vector2 buttonSize = default(Vector2))
    {
        if (_popup_window == null) return;
        _popup_window.setSize(windowSize, buttonSize);
    }

    //================================
    // ボタンテキスト名を変更する
    public void setButtonText(string pos_text, string neg_text = "")
    {
        if (_popup_window == null) return;
        _popup_window.setButtonText(pos_text, neg_text);
    }

    //================================
    // ボタンのサイズを変える
    public void setButtonSize(Vector2 size)
    {
        if (_popup_window == null) return;
        _popup_window.setButtonSize(size);
    }

    //================================
    // ポップアップテキストのサイズ変更
    public void setTextSize(float size)
    {
        if (_popup_window == null) return;
        _popup_window.setTextSize(size);
    }

    //================================
    // ウィンドウを閉じるメソッド
    public void windowDestroy(PushDelegate del = null)
    {
        if (_popup_window == null) return;
        if (!is_active) return;
        // The close runs as a coroutine, so the window is removed only after its animation.
        StartCoroutine(_destroy(del));
    }

    public void setButtonOffset(Vector2 offset)
    {
        if (_popup_window == null) return;
        _popup_window.setButtonOffset(offset);
    }

    private IEnumerator _destroy(PushDelegate del)
    {
        // ウィンドウを閉じる
        _popup_window.anim.Play("CloseWindow");

        // ウィンドウを遅延して閉じるように、以下はアニメーションの終了待ち
        while (_popup_window.anim.isPlaying) { yield return 0; }

        Destroy(_popup_window.gameObject);
        is_active = false;

        // Clearing the reference makes the next show instantiate a fresh window.
        _popup_window = null;
        cb_pos = null;
        cb_neg = null;

        // テキストの処理が終わったと言う事はタッチ可能フラグを戻しても大丈夫かな！
        TouchManager.is_touch_enabled = true;

        // The callback runs last, after touch is restored and state is cleared, so it may open a
        // new popup.
        if (del != null)
        {
            del.Invoke();
        }
    }
}
