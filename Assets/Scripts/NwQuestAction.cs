/*
 * Command that sends a quest step. execCmd calls init, puts the quest id in the URL and the step
 * and dice list in the parameters, clears the previous result, then calls exec when
 * TutorialManager.isEnd() is true and execTutorial otherwise. makeData turns the response's entry
 * and viewer tables into the result objects, and checkError maps known error strings to ErrorType.
 */
using UnityEngine;
using System.Collections;

public class NwQuestAction : NwCmdBase
{
	public enum ErrorType
	{
		NONE,
		FORBIDDEN,				// 他人に対してアクセスしようとした場合
		STAMINA_SHORTAGE,		// スタミナ不足
		INVALID_STEP,			// 不正なステップ
		INVALID_DICE,   		// 不正なダイス
		BOSS_EMERGED,			// ボス出現
		NO_MORE_STEP,			// 進めるステップがない
	}
	
	NwDataQuestAction _data = null;
	NwSDataViewerStatusHeader _viewer = null;
	ErrorType _error;
	
	public NwQuestAction() {
	}
	
	public void execCmd(long questId, int step, int[] dices = null) {
		init();
		
		setUrlParam( questId.ToString() );
		
		setIntParam( "step", step );
		setArrayParam( "dice", dices, true );
		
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
		_data = new NwDataQuestAction( _result["entry"] as Hashtable );
		_viewer = new NwSDataViewerStatusHeader( _result["viewer"] as Hashtable );
	}
	
	protected override NwCmdBase.ParseError checkError(Hashtable result) {
		// Each known error code records its ErrorType and returns INCONSISTENT; any other string
		// returns PARSE_ERROR and leaves _error unchanged.
		NwCmdBase.ParseError ret = NwCmdBase.ParseError.INCONSISTENT;
		string error = result["error"].ToString();
		
		switch (error) {
		case "forbidden":			_error = ErrorType.FORBIDDEN;				break;
		case "stamina_shortage":	_error = ErrorType.STAMINA_SHORTAGE;		break;
		case "invalid_step":		_error = ErrorType.INVALID_STEP;			break;
		case "invalid_dice":		_error = ErrorType.INVALID_DICE;			break;
		case "boss_emerged":		_error = ErrorType.BOSS_EMERGED;			break;
		case "no_more_step":		_error = ErrorType.NO_MORE_STEP;			break;
		default: 
			ret = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return ret;
	}
	
	public NwDataQuestAction getData() { return _data; }
	public NwSDataViewerStatusHeader getViewer() { return _viewer; }
	public ErrorType getError() { return _error; }
}
