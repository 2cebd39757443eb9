/*
 * Drives a scroll bar whose length shows the visible fraction of a list and whose position follows
 * the scroll progress. `create` stores the ratios and decides whether a bar is needed at all. Each
 * `setData` call shows the bar, places and sizes it, and restarts a shared countdown. A coroutine
 * runs that countdown once per frame and plays the hide animation when it reaches zero.
 */
using UnityEngine;
using System.Collections;

public class LHScrollBar : MonoBehaviour
{
    public LHSpriteManager bar_sprite;

    public Animation hide_anim;

    public float bar_min_size;
    public Vector3 bar_default_pos;
    public float bar_width;

    public float hide_time;
    

    private bool _is_scroll_bar;
    private float _scroll_length;
    private float _scroll_max_length;
    private float _scroll_rate;
    private float _bar_length;

    private float _hide_timer;

    /// <summary>
    /// No bar when the view is no longer than the minimum bar size or exceeds the content. With
    /// length 200 and `maxLength` 800, the bar is max(min, 200 * 200 / 800) = 50 and `_scroll_rate`
    /// is 0.25.
    /// </summary>
    public void create(float length, float maxLength)
    {
        if (length <= bar_min_size || length> maxLength)
        {
            _is_scroll_bar = false;
            return;
        }
        _scroll_max_length = maxLength;
        _bar_length = Mathf.Max(bar_min_size, (length) * length / maxLength);//最小サイズ更新
        _scroll_length = (length);
        _scroll_rate = _scroll_length / _scroll_max_length;
        _is_scroll_bar = true;
    }

    public void setData(float progress)
    {
        if (!_is_scroll_bar)
        {
            return;
        }
        show();

        // Progress is in content units and is scaled into bar travel. For example, progress 400 at
        // rate 0.25 moves the bar down 100.
        float change_len = _scroll_rate * progress;
        float bar_size = _bar_length;
        // Negative progress means pulled past the start, so the bar stays at the top and shrinks
        // by the overshoot, never below `bar_min_size`.
        if (progress < 0)
        {
            bar_size = Mathf.Max(bar_min_size, (_bar_length + change_len));//最小サイズ更新
            change_len = 0;
        }
        else if(_scroll_max_length - _scroll_length < progress)
        {
            bar_size = Mathf.Max(bar_min_size, (_scroll_length - change_len));//最小サイズ更新
            change_len = Mathf.Min(_scroll_length - bar_min_size, change_len);
        }
        bar_sprite.transform.localPosition = new Vector3(bar_default_pos.x, bar_default_pos.y - change_len, bar_default_pos.z);
        bar_sprite.SetSlicedSize(bar_width, bar_size);
        // Only starts a coroutine when none is counting. Later calls just reset the shared timer,
        // which keeps the bar visible while scrolling continues.
        if (_hide_timer <= 0)
        {
            _hide_timer = hide_time;
            StartCoroutine(_startHideTimer());
        }
        _hide_timer = hide_time;
    }

    public void show()
    {
        if (hide_anim.isPlaying)
        {
            hide_anim.Stop();
        }
        // Restores full colour and visibility, undoing what the hide animation may have changed.
        bar_sprite.SetMulColor(Color.white,true);
        bar_sprite.renderer.enabled = true;
    }

    public void hide()
    {
        hide_anim.Play();
    }

    private IEnumerator _startHideTimer()
    {
        while(_hide_timer>0)
        {
            yield return 0;
            _hide_timer -= Time.deltaTime;
        }
        hide();
    }
}
