/*
 * Command that sends one raid battle action against a user raid enemy, with the enemy id in the
 * URL and the equipment set and optional battle cost as parameters. It runs exec or execTutorial
 * by TutorialManager.isEnd(), and makeData parses the entry into NwDataRaidBattleAction and resets
 * _error to NONE.
 */
using UnityEngine;
using System.Collections;

public class NwRaidBattleAction : NwCmdBase
{	
	public enum ErrorType
	{
		NONE,
		TICKET_NOT_FOUND,			// チケットが存在しない
		TIME_UP,					// チケットは存在するが応戦時間切れ
		ALREADY_KILLED,				// 倒された場合
		EQUIPMENT_NOT_FOUND,		// userEquipmentSetIdがユーザの所持しないものだったときのエラー
		SHORTAGE_COST,				// ベット-コスト不足のエラー	
	}
	
	NwDataRaidBattleAction _data = null;
	ErrorType _error;
	
	public NwRaidBattleAction() {
	}
	
    public void execCmd( long userEquipmentSetId, long userRaidEnemyId, int battleCost ) {
		init();
		
        setLongParam( "userEquipmentSetId", userEquipmentSetId );
        // A cost of zero or below leaves the battleCost parameter out, so a cost of 0 sends only
        // userEquipmentSetId; a positive int is widened to long for setLongParam.
        if( battleCost > 0 ) {
		    setLongParam( "battleCost", battleCost );
        }
        setUrlParam( userRaidEnemyId.ToString() );
        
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
		_data = new NwDataRaidBattleAction( _result["entry"] as Hashtable );
		_error = ErrorType.NONE;
	}
	
	protected override NwCmdBase.ParseError checkError(Hashtable result) {
		// The five known codes each set their ErrorType and return INCONSISTENT; any other code
		// returns PARSE_ERROR.
		NwCmdBase.ParseError ret = NwCmdBase.ParseError.INCONSISTENT;
		string error = result["error"].ToString();
		
		switch (error) {
		case "ticket_not_found":		_error = ErrorType.TICKET_NOT_FOUND;		break;
		case "time_up":					_error = ErrorType.TIME_UP;					break;
		case "already_killed":			_error = ErrorType.ALREADY_KILLED;			break;
		case "equipment_not_found":		_error = ErrorType.EQUIPMENT_NOT_FOUND;		break;
        case "shortage_cost":           _error = ErrorType.SHORTAGE_COST;           break;
		default: 
			ret = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return ret;
	}
	
	public NwDataRaidBattleAction getData() { return _data; }
	public ErrorType getError() { return _error; }
}
