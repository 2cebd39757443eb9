/// <summary>
/// Two delegate signatures: one maps a string to a string, the other maps a UnityEngine.Object to a
/// string.
/// </summary>
public delegate string GUIDFromPathDelegate( string guid );
public delegate string GetAssetPathDelegate( UnityEngine.Object asset );
