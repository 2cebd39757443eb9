/// <summary>
/// Callback signature that receives a Texture2D and returns nothing.
/// </summary>
public delegate void CallbackLoadAssetBundle(UnityEngine.Texture2D tex);
