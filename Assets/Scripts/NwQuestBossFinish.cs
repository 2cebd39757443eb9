/*
 * Command that finishes a quest boss battle. The user id goes in the URL and the battle id is sent
 * as userQuestBattleTransactionId, then exec or execTutorial runs as TutorialManager.isEnd()
 * decides. makeData parses the entry into NwDataFinish, and userDataConv copies its user fields
 * onto a caller's NwSDataRaidActionUser.
 */
using UnityEngine;
using System.Collections;

public class NwQuestBossFinish : NwCmdBase
{
	public enum ErrorType
	{
		NONE,
		CAN_NOT_FINISH,   		// 倒しきれていない場合
		FINISH_TIME_OUT,		// ターン数オーバーの場合
	}
	
	NwDataFinish _data = null;
	ErrorType _error;
	
	public NwQuestBossFinish() {
	}
	
	public void execCmd(long userId, long battleId, bool useLastAttack) {
		init();
		
		setUrlParam( userId.ToString() );
		
		setLongParam( "userQuestBattleTransactionId", battleId );
		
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
		_data = new NwDataFinish( _result["entry"] as Hashtable );
	}
	
	protected override NwCmdBase.ParseError checkError(Hashtable result) {
		// can_not_finish and finish_time_out set their ErrorType and return INCONSISTENT; anything
		// else returns PARSE_ERROR.
		NwCmdBase.ParseError ret = NwCmdBase.ParseError.INCONSISTENT;
		string error = result["error"].ToString();
		
		switch (error) {
		case "can_not_finish":		_error = ErrorType.CAN_NOT_FINISH;		break;
		case "finish_time_out":		_error = ErrorType.FINISH_TIME_OUT;		break;
        default: 
			ret = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return ret;
	}
	
	public NwDataFinish getData() { return _data; }
	public ErrorType getError() { return _error; }
    
    /// <summary>
    /// Overwrites id, nickname, avatar id, image version, job exp, animation and treasures on the
    /// object passed in and returns that same object; it reads _data.user, so a result must be
    /// parsed first.
    /// </summary>
    public NwSDataRaidActionUser userDataConv( NwSDataRaidActionUser data ) {
        data.id = _data.user.id;
        data.nickname = _data.user.nickname;
        data.job_avatar_id = _data.user.avatar_id;
        data.job_avatar_image_version = _data.user.image_ver;
        data.got_job_exp = _data.user.got_job_exp;
        data.animation = _data.user.animation;
        data.treasures = _data.user.treasures;
    
        return data;
    }
}
