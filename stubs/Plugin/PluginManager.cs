// Stand-in for the native plugin bridge: manner (silent) mode is always off; the clipboard is kept in `clipboard`.

public class PluginManager
{
	// the last string copied
	public static string clipboard;

	public static void checkMannerMode(CheckMannerDelegate cb)
	{
		cb(false);
	}

	public static void setClipBoard(string text)
	{
		clipboard = text;
	}
}
