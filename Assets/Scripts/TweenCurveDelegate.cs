/// <summary>
/// Curve signature that takes four floats, t, b, c and d, and returns a float.
/// </summary>
public delegate float TweenCurveDelegate (float t, float b, float c, float d);
