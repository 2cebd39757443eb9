/// <summary>
/// Callback signature that receives a single float value and returns nothing.
/// </summary>
public delegate void TweenValueDelegate(float val);
