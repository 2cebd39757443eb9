/// <summary>
/// Takes a MonoBehaviour and a method name by ref, and returns a MonoBehaviour; the method name may
/// be rewritten.
/// </summary>
public interface IGUIScriptSelector
{
	UnityEngine.MonoBehaviour DrawScriptSelection(UnityEngine.MonoBehaviour script, ref string method);
}
