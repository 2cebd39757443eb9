/*
 * On Awake, sets the camera to cover the whole screen. When the screen is taller than the design
 * aspect, it picks an orthographic size that fits the design width; otherwise it uses half the
 * design height.
 */
using UnityEngine;

public class LHOutOfCamera : MonoBehaviour
{

    public Vector2 size = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT);

    Rect cameraRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

    /// <summary>
    /// 画面を拡大
    /// </summary>
    void Awake()
    {
        camera.rect = cameraRect;

        float rc_asp = (float)Screen.height / (float)Screen.width;
        float soj_asp = size.y / size.x;

        // For example, with a 640x960 size on a 640x1136 screen, asp is about 1.18 and mag is 1,
        // so orthographicSize becomes 1136 * 0.5 = 568.
        float asp = rc_asp / soj_asp;

        if (asp > 1)
        {
            float mag = size.x / Screen.width;

            camera.orthographicSize = Screen.height * mag * 0.5f;
        }
        else
        {
            camera.orthographicSize = GlobalConfig.WINDOW_SIZE_HEIGHT * 0.5f;
        }
    }
}
