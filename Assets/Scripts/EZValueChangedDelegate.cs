/// <summary>
/// Callback signature that receives an IUIObject and returns nothing.
/// </summary>
public delegate void EZValueChangedDelegate( IUIObject obj );
