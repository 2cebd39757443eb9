/// <summary>
/// Loader signature that takes a path string and a System.Type and returns a UnityEngine.Object.
/// </summary>
public delegate UnityEngine.Object LoadAssetDelegate(string path, System.Type type);
