/*
 * Holds a debug window and gesture rectangles, plus a static Log entry point.
 */
using UnityEngine;

public class LHDebug : MonoBehaviour
{

    public GameObject debugWindow;

    public Rect[] gesture_rect;

    public static void Log(object msg)
    {
    }
}
