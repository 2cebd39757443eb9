/*
 * Command that sends one award id to the server as the "awardId" parameter; the reply fills no
 * fields of its own.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// 表示する称号を変更する
// --------------------------------------
public class NwAwardChange : NwCmdBase
{
	public NwAwardChange () : base()
	{
	}
	
	public void execCmd (long awardId)
	{
		init();

		setLongParam("awardId", awardId);

		exec();
	}
	
	protected override void makeData()
	{
	}
}
