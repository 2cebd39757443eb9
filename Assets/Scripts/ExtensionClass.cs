/*
 * Extension methods that replace one axis of a Transform's localPosition, localScale or
 * localEulerAngles and keep the other two, plus a color helper. Those Vector3 properties return
 * copies, so a single component cannot be assigned in place. Each method therefore rebuilds the
 * whole vector from the current values and writes it back.
 */
using UnityEngine;

public static class ExtensionClass
{
    public static void SetPosX(this Transform transform, float x)
    {
        Vector3 pos = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition = pos;
    }
    
    public static void SetPosY(this Transform transform, float y)
    {
        Vector3 pos = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
        transform.localPosition = pos;
    }
    
    public static void SetPosZ(this Transform transform, float z)
    {
        Vector3 pos = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
        transform.localPosition = pos;
    }
    
    public static void SetScaleX(this Transform transform, float x)
    {
        Vector3 scale = new Vector3(x, transform.localScale.y, transform.localScale.z);
        transform.localScale = scale;
    }
    
    public static void SetScaleY(this Transform transform, float y)
    {
        Vector3 scale = new Vector3(transform.localScale.x, y, transform.localScale.z);
        transform.localScale = scale;
    }
    
    public static void SetScaleZ(this Transform transform, float z)
    {
        Vector3 scale = new Vector3(transform.localScale.x, transform.localScale.y, z);
        transform.localScale = scale;
    }
    
    /// <summary>
    /// Goes through local Euler angles in degrees; the two kept axes are the values Unity derives
    /// from the current rotation, which may differ from those last written.
    /// </summary>
    public static void SetRotationX(this Transform transform, float x)
    {
        Vector3 euler = new Vector3(x, transform.localEulerAngles.y, transform.localEulerAngles.z);
        transform.localEulerAngles = euler;
    }
    
    public static void SetRotationY(this Transform transform, float y)
    {
        Vector3 euler = new Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
        transform.localEulerAngles = euler;
    }
    
    public static void SetRotationZ(this Transform transform, float z)
    {
        Vector3 rot = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
        transform.localEulerAngles = rot;
    }

    /// <summary>
    /// Despite the name, halves r, g and b and keeps alpha: (1, 0.6, 0.2, 1) becomes (0.5, 0.3,
    /// 0.1, 1), the same 0.5 scaling used in AnimeManager.ChangeColor and LHCommonButton._getColor.
    /// </summary>
    public static Color GetDoubleColor(this Color color)
    {
        Color c = new Color(color.r*0.5f, color.g*0.5f, color.b*0.5f, color.a);
        return c;
    }
}
