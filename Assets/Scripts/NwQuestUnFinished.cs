/*
 * Command that asks for the unfinished quest: after init it sets no parameters, clears the
 * previous result and runs exec or execTutorial by TutorialManager.isEnd(). The response is parsed
 * into the same NwDataQuestData type that NwQuestData uses, plus the viewer status header.
 */
using UnityEngine;
using System.Collections;

public class NwQuestUnFinished : NwCmdBase
{
	public enum ErrorType
	{
		NONE,
		UNFINISHED_QUEST_NOT_FOUND,
	}
	
	NwDataQuestData _data = null;
    NwSDataViewerStatusHeader _viewer = null;
    ErrorType _error;
	
	public NwQuestUnFinished() {
	}
	
	public void execCmd() {
		init();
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
		_data = new NwDataQuestData( _result["entry"] as Hashtable );
        _viewer = new NwSDataViewerStatusHeader( _result["viewer"] as Hashtable );
    }
	
	protected override NwCmdBase.ParseError checkError(Hashtable result) {
		// unfinished_quest_not_found gives INCONSISTENT; any other code gives PARSE_ERROR.
		NwCmdBase.ParseError ret = NwCmdBase.ParseError.INCONSISTENT;
		string error = result["error"].ToString();
		
		switch (error) {
		case "unfinished_quest_not_found":		_error = ErrorType.UNFINISHED_QUEST_NOT_FOUND;	break;
		default: 
			ret = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return ret;
	}
	
	public NwDataQuestData getData() { return _data; }
	public NwSDataViewerStatusHeader getViewer() { return _viewer; }
	public ErrorType getError() { return _error; }
}
