/// <summary>
/// Callback signature that receives one integer, named selected, and returns nothing.
/// </summary>
public delegate void DropAndBoxDelegate(int selected);
