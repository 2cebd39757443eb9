/// <summary>
/// Callback signature that receives a TweenData and returns nothing.
/// </summary>
public delegate void TweenEndCallback(TweenData tweenData);
