/// <summary>
/// Callback signature that takes a path string and a System.Type and returns a UnityEngine.Object.
/// </summary>
public delegate UnityEngine.Object AssetLoaderDelegate(string path, System.Type type);
