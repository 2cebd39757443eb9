/*
 * Letterboxes the camera to the aspect of size, then maps a sub-rectangle of that area onto the
 * viewport. Awake works out _camera_rect, the centred screen region with the design aspect, and
 * applies local_rect. setLocalRect and setLocalSize can later change the viewed part, and both
 * rely on Awake having filled _camera_rect first.
 */
using UnityEngine;

public class LHVerticalCamera : MonoBehaviour
{

    /// <summary>
    /// 比率を求める元にするサイズ
    /// </summary>
    public Vector2 size = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT);

    /// <summary>
    /// カメラのRect.
    /// </summary>
    Rect _camera_rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);

    /// <summary>
    /// カメラに写る範囲Rect.
    /// </summary>
    public Rect local_rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

    /// <summary>
    /// カメラの初期化処理.
    /// </summary>
    void Awake()
    {
        float pct = size.x / size.y;
        float screen_pct = (float)Screen.width / (float)Screen.height;

        // A y_pct below 1 means the screen is narrower than the design, so the area gets full
        // width with bars at top and bottom. For example, a 640x960 design on a 640x1136 screen
        // gives y_pct of about 0.845, a height of 0.845 and y starting at about 0.077.
        float y_pct = screen_pct / pct;

        if (y_pct < 1.0f)
        {
            _camera_rect.x = 0;
            _camera_rect.y = (1 - y_pct) * 0.5f;
            _camera_rect.width = 1.0f;
            _camera_rect.height = y_pct;
        }
        else
        {
            // Otherwise the screen is wider, so the area takes the full height and 1/y_pct of the
            // width, centred horizontally.
            float x_pct = 1 / y_pct;
            _camera_rect.x = (1 - x_pct) * 0.5f;
            _camera_rect.y = 0;
            _camera_rect.width = x_pct;
            _camera_rect.height = 1.0f;
        }

        setLocalRect(local_rect);
    }

    /// <summary>
    /// 撮影範囲を指定する.（簡易版）
    /// </summary>
    /// <param name="centerPos">Center position.</param>
    /// <param name="viewableSize">Viewable size.</param>
    public void setLocalSize(Vector2 centerPos, Vector2 viewableSize)
    {
        // Converts a centre and size in design units into a normalized rect. Adding the window
        // height means centerPos.y runs from 0 down to minus the window height; a centre at minus
        // half the height with full viewable height gives y 0.
        Rect p = new Rect(
            (centerPos.x - viewableSize.x * 0.5f) / size.x,
            (GlobalConfig.WINDOW_SIZE_HEIGHT + centerPos.y - viewableSize.y * 0.5f) / size.y,
            viewableSize.x / size.x,
            viewableSize.y / size.y);
        setLocalRect(p);
    }

    /// <summary>
    /// 撮影範囲を指定する.
    /// </summary>
    /// <param name="localRect">Local rect.</param>
    public void setLocalRect(Rect localRect)
    {
        // localRect is applied inside the letterboxed area, so (0, 0, 1, 1) fills exactly
        // _camera_rect.
        GetComponent<Camera>().rect = new Rect(
            _camera_rect.x + _camera_rect.width * localRect.x,
            _camera_rect.y + _camera_rect.height * localRect.y,
            _camera_rect.width * localRect.width,
            _camera_rect.height * localRect.height);

        if (GetComponent<Camera>().isOrthoGraphic)
        {
            // The visible height in world units equals the viewed share of the design height,
            // which keeps the design scale.
            GetComponent<Camera>().orthographicSize = size.y * localRect.height * 0.5f;
        }
        else
        {
            // The field of view is multiplied by its current value, so each call scales it again
            // rather than setting it from a fixed base.
            GetComponent<Camera>().fieldOfView = GetComponent<Camera>().fieldOfView * localRect.height;
        }
    }
}
