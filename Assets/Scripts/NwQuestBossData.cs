/*
 * Command that fetches quest boss data for a quest id placed in the URL, running exec or
 * execTutorial by TutorialManager.isEnd(); makeData parses the entry table into
 * NwDataQuestBossData.
 */
using UnityEngine;
using System.Collections;

public class NwQuestBossData : NwCmdBase
{
	public enum ErrorType
	{
		NONE,
		NOT_FOUND,				// battleIdに該当するユーザークエストバトルが存在しない場合
	}
	
	NwDataQuestBossData _data = null;
	ErrorType _error;
	
	public NwQuestBossData() {
	}
	
	public void execCmd( long questId ) {
		init();
		
		setUrlParam( questId.ToString() );
		
		_data = null;
		
		if (TutorialManager.isEnd())
		{
			exec();
		}
		else
		{
			execTutorial();
		}
	}
	
	protected override void makeData() {
		_data = new NwDataQuestBossData( _result["entry"] as Hashtable );
	}
	
	protected override NwCmdBase.ParseError checkError(Hashtable result) {
		// not_found is the only known error and yields INCONSISTENT; every other code yields
		// PARSE_ERROR without touching _error.
		NwCmdBase.ParseError ret = NwCmdBase.ParseError.INCONSISTENT;
		string error = result["error"].ToString();
		
		switch (error) {
		case "not_found":		_error = ErrorType.NOT_FOUND;		break;
		default: 
			ret = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return ret;
	}
	
	public NwDataQuestBossData getData() { return _data; }
	public ErrorType getError() { return _error; }
}
