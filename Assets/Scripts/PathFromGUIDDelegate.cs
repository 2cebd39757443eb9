/// <summary>
/// Maps one string to another string; its parameter is named path.
/// </summary>
public delegate string PathFromGUIDDelegate(string path);
