/*
 * Sends a new one-line status message as a UTF-8 parameter; nothing in the response is parsed.
 */
using UnityEngine;

// ------------------
// ユーザー一言を書き換える
// ------------------
public class NwUserDataChange : NwCmdBase
{
	public NwUserDataChange() : base()
	{
	}
	
	public void execCmd(string message)
	{
		init();
		
		// ユーザー一言文字列
		setUTF8Param("message", message);
		
		exec();
	}
	
	protected override void makeData()
	{
	}
}
