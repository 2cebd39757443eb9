/*
 * Turns a scroll list's on-screen rectangle, given in game pixels, into a normalized viewport rect
 * for the attached camera. It corrects for screen aspect against `GlobalConfig`'s window size.
 * Setting size or position only marks the camera dirty, and `Update` recomputes on the next frame.
 * When the rect runs off screen, the camera's zoom and the list's mover are shifted to compensate.
 * When it is fully off screen, the camera is removed from `UIManager` and its culling mask
 * cleared.
 */
using UnityEngine;

[AddComponentMenu("LHMenu/LHScrollCamera")]
public class LHScrollCamera : MonoBehaviour
{
    /// <summary>
    /// Offset applied to the list's mover so content stays put while the viewport is clipped at a
    /// screen edge.
    /// </summary>
    public Vector2 MoverPos { get; set; }

    private LHScrollList _list;

    private Vector2 _camera_size;

    private Vector2 _game_size = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH,GlobalConfig.WINDOW_SIZE_HEIGHT);
    private bool _is_display;
    private bool _is_changed;

    private Vector2 _global_aspect;
    private Vector2 _local_aspect;
    private Rect _final_rect;


    private float _out_of_rate;
    private Vector2 _center_normalized;

    private float _default_size;

    /// <summary>
    /// Culling mask captured in `Awake`. `hide` sets the camera's mask to 0, and `show` copies this
    /// value back.
    /// </summary>
    private int _culling_mask = -1;
    private float _min_display_dist = 0.01f;

    public void Awake()
    {
        _culling_mask = camera.cullingMask;
    }

    /// <summary>
    /// `_calcCamera` clears the flag only when some of the rect is on screen, so a fully hidden
    /// camera is rechecked every frame.
    /// </summary>
    public void Update()
    {
        if (_is_changed)
        {
            _calcCamera();
        }
    }

    public void initCamera(LHScrollList list,Vector2 cameraSize, Vector2 cameraPos)
    {
        _list = list;
        _camera_size = cameraSize;
        
        // Orthographic size is half the height in world units, so half the game height maps one
        // unit per game pixel.
        _default_size = _game_size.y*0.5f;
        camera.orthographicSize = _default_size;

        //画面全体の比率
        float proportion = _game_size.x / _game_size.y;
        float scrnProportion = (float)Screen.width / (float)Screen.height;
        // Fits the game aspect inside the screen. For a game aspect of 1.5 on a 1.333 screen, rate
        // is 0.889, giving `_global_aspect` (1, 0.889), which means full width and reduced height.
        float rate = scrnProportion / proportion;

        if ((rate < 1.0f))
        {
            _global_aspect = new Vector2(1.0f, rate);
        }
        else
        {
            _global_aspect = new Vector2(1.0f / rate, 1.0f);
        }
        setCameraSize(cameraSize);
        setCameraPos(cameraPos);
        _calcCamera();
    }

    public void setCameraSize(Vector2 cameraSize)
    {
        // Fraction of the game area the list covers, capped at 1 on each axis.
        _local_aspect = new Vector2(Mathf.Min(cameraSize.x/_game_size.x, 1.0f),Mathf.Min(cameraSize.y/_game_size.y, 1.0f));
        _is_changed = true;    
    }

    public void setCameraPos(Vector2 cameraPos)
    {
        // Positions are measured from the top-left, with y negative going down. For example, y = 0
        // maps to 1 (the top of the viewport) and y = −game height maps to 0. The result is then
        // scaled about the centre by the letterbox factors.
        Vector2 nom_cam_pos = new Vector2(cameraPos.x / _game_size.x, (_game_size.y + cameraPos.y) / _game_size.y);
        _center_normalized = new Vector2(0.5f - (0.5f - nom_cam_pos.x) * _global_aspect.x,
                                         0.5f - (0.5f - nom_cam_pos.y) * _global_aspect.y);
        _is_changed = true;
    }

    private void _calcCamera()
    {
        Vector2 aspect = new Vector2(_global_aspect.x * _local_aspect.x, _global_aspect.y * _local_aspect.y);

        _final_rect = new Rect(_center_normalized.x-aspect.x*0.5f, 
                               _center_normalized.y-aspect.y*0.5f,
                               aspect.x,
                               aspect.y);

        if (_calcOutOfArea())
        {
            hide();
            _is_display = false;
            return;
        }
        else if (!_is_display)
        {
            show();
            _is_display = true;
        }

        camera.rect = _final_rect;
        // Shrinks the view by the vertically clipped fraction so world scale stays the same when
        // the viewport is cut at the top or bottom. Horizontal clipping needs no change here
        // because orthographic size only sets height.
        camera.orthographicSize = _default_size * _local_aspect.y * (1.0f-_out_of_rate);

        _is_changed = false;
    }

    /// <summary>
    /// Returns true when less than `_min_display_dist` of the rect remains on screen on either
    /// axis. Otherwise it records the clipped fraction and offsets the mover by half the clipped
    /// length. For example, a rect at x −0.1 with width 0.4 has a left ratio of 0.25, so the mover
    /// x becomes −0.125 × camera width.
    /// </summary>
    private bool _calcOutOfArea()
    {
        Vector2 mover_pos = Vector2.zero;

        float left_top = _final_rect.x;
        float right_bottom = _final_rect.x + _final_rect.width;

        if (left_top < 0)
        {
            if (0 + _min_display_dist < right_bottom)
            {
                float left_ratio = -left_top / (right_bottom - left_top);
                mover_pos.x = _camera_size.x * -left_ratio * 0.5f;
            }
            else
            {
                return true;
            }
        }
        else if (1 <= right_bottom)
        {
            if (left_top < 1 - _min_display_dist)
            {
                float right_ratio = (right_bottom - 1) / (right_bottom - left_top);
                mover_pos.x = _camera_size.x * right_ratio * 0.5f;
            }
            else
            {
                return true;
            }
        }

        MoverPos = mover_pos;

        _out_of_rate = 0;
        left_top = _final_rect.y;
        right_bottom = _final_rect.y + _final_rect.height;
        if (left_top < 0)
        {
            if (0 + _min_display_dist < right_bottom)
            {
                _out_of_rate = -left_top / (right_bottom - left_top);
                mover_pos.y = _camera_size.y * -_out_of_rate * 0.5f;
            }
            else
            {
                return true;
            }
        }
        else if (1 <= right_bottom)
        {
            if (left_top < 1 - _min_display_dist)
            {
                _out_of_rate = (right_bottom - 1) / (right_bottom - left_top);
                mover_pos.y = _camera_size.y * _out_of_rate * 0.5f;
            }
            else
            {
                return true;
            }
        }

        MoverPos = mover_pos;

        if(_list.mover!=null)
        {
            _list.mover.localPosition = MoverPos;
        }

        return false;
    }

    public void show()
    {
        // A negative stored mask leaves the camera untouched.
        if (_culling_mask <0)
            return;

        _addUICamera();
        camera.cullingMask = _culling_mask;
    }

    public void hide()
    {
        _removeUICamera();
        camera.cullingMask = 0;
    }

    /// <summary>
    /// Re-registers only while the rect is on screen, so a hidden list stays unregistered.
    /// </summary>
    public void isEnabled(bool enabled)
    {
        if(enabled)
        {
            if (_is_display)
            {
                _addUICamera();
            }
        }
        else
        {
            _removeUICamera();
        }
    }

    private void _addUICamera()
    {
        // Prevents a second registration of the same camera.
        if (GlobalHelper.isExistUICamera(camera))
            return;

        // Registration uses the main camera's `UIManager` index. If the main camera is not
        // registered, this camera is not added either.
        int index = GlobalHelper.getUICameraIndex(Camera.main);
        if (index >= 0)
        {
            UIManager.instance.AddCamera(camera, _culling_mask, camera.farClipPlane, index);
        }
    }

    private void _removeUICamera()
    {
        int index = GlobalHelper.getUICameraIndex(camera);
        if (index >= 0)
        {
            UIManager.instance.RemoveCamera(index);
        }
    }

    public void OnDestroy()
    {
        // Skips removal when the manager is already gone, for example while the scene is being
        // torn down.
        if (UIManager.instance != null)
        {
            _removeUICamera();
        }
    }
}
