/// <summary>
/// Four callback signatures: one takes a bool, one takes a NetworkManager.NetworkError, and two
/// take no parameters.
/// </summary>
public delegate void CheckMannerDelegate(bool isManner);
public delegate void CmdFailedCallBack(NetworkManager.NetworkError error);
public delegate void CmdSuccessCallBack();
public delegate void DefaultCallback();
