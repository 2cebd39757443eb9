/// <summary>
/// Callback signature that takes POINTER_INFO by ref, so any change a handler makes to it is seen
/// by the caller.
/// </summary>
public delegate void EZInputDelegate( ref POINTER_INFO ptr );
