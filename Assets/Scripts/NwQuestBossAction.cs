/*
 * Command that sends a quest boss action. The quest id goes into the URL and the chosen equipment
 * set id into the parameters, the previous result is cleared, and the request runs through exec,
 * or through execTutorial while TutorialManager.isEnd() is false. makeData parses only the entry
 * table.
 */
using UnityEngine;
using System.Collections;

public class NwQuestBossAction : NwCmdBase
{
	public enum ErrorType
	{
		NONE,
		NOT_FOUND,				// battleIdに該当するユーザークエストバトルが存在しない場合
		EQUIPMENT_NOT_FOUND,	// userEquipmentSetIdがユーザの所持しないものだったときのエラー
	}
	
	NwDataQuestBossAction _data = null;
	ErrorType _error;
	
	public NwQuestBossAction() {
	}
	
	public void execCmd(long questId, long userEquipmentSetId) {
		init();
		
		setUrlParam( questId.ToString() );
		
		setLongParam( "userEquipmentSetId", userEquipmentSetId );
		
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
		_data = new NwDataQuestBossAction( _result["entry"] as Hashtable );
	}
	
	protected override NwCmdBase.ParseError checkError(Hashtable result) {
		// not_found and equipment_not_found return INCONSISTENT with the matching ErrorType; other
		// codes return PARSE_ERROR.
		NwCmdBase.ParseError ret = NwCmdBase.ParseError.INCONSISTENT;
		string error = result["error"].ToString();
		
		switch (error) {
		case "not_found":			_error = ErrorType.NOT_FOUND;			break;
		case "equipment_not_found":	_error = ErrorType.EQUIPMENT_NOT_FOUND;	break;
        default: 
			ret = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return ret;
	}
	
	public NwDataQuestBossAction getData() { return _data; }
	public ErrorType getError() { return _error; }
}
