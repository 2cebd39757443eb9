/*
 * Marks the tutorial finished by sending the chosen job avatar ID as a long parameter; no response
 * data is parsed.
 */
using UnityEngine;

// -------------------------
//チュートリアルを終了させる通信
// -------------------------
public class NwUserFinishTutorial : NwCmdBase
{
	public NwUserFinishTutorial () : base()
	{
	}
	
	public void execCmd (long jobAvatarId)
	{
		init();
		
		// 職業のアバターID
		setLongParam("jobAvatarId", jobAvatarId);
		
		exec();
	}
	
	protected override void makeData()
	{
	}
}
