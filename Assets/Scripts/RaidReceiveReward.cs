/*
 * Requests one raid enemy's reward by id, then turns a reply's "entry" list into treasure objects
 * or its "error" string into an ErrorType, both read back through getData and getError.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class NwRaidReceiveReward : NwCmdBase
{
	public enum ErrorType {
		NONE = 0,
		CAN_NOT_KILLED,
		ALREADY_RECEIVED,
		TICKET_NOT_FOUND,
	};

	public NwRaidReceiveReward() {}
	
	public void execCmd(long raidEnemyId) {
		init();
		// Cleared before each request so that getData does not return treasures left over from a
		// previous call.
		_data = null;
		setUrlParam(raidEnemyId.ToString());
		exec();
	}


	protected override void makeData() {
		ArrayList   list = _result["entry"] as ArrayList;
		int			max = list.Count;

		// An empty entry list stores null rather than a zero-length array; a successful parse also
		// resets the error to NONE.
		if (max > 0) {
			_data = new NwSDataRaidActionTreasure[max];
			for (int i = 0; i < max; ++i) {
				_data[i] = new NwSDataRaidActionTreasure(list[i] as Hashtable);
			}
		} else {
			_data = null;
		}
		
		_error = ErrorType.NONE;
	}
	
	/// <summary>
	/// A known error code sets _error and returns INCONSISTENT; any other string leaves _error
	/// unchanged and returns PARSE_ERROR.
	/// </summary>
	protected override ParseError checkError(Hashtable result) {
		ParseError	err = ParseError.INCONSISTENT;
		string	error = result["error"].ToString();
		switch (error) {
		case "can_not_killed":
			_error = ErrorType.CAN_NOT_KILLED;
			break;
		case "already_received":
			_error = ErrorType.ALREADY_RECEIVED;
			break;
		case "ticket_not_found":
			_error = ErrorType.TICKET_NOT_FOUND;
			break;
		default:
			err = ParseError.PARSE_ERROR;
			break;
		}
		
		return	err;
	}

	public NwSDataRaidActionTreasure[]	getData() {
		return	_data;
	}

	public ErrorType	getError() {
		return	_error;
	}

	private	NwSDataRaidActionTreasure[]	_data;
	private ErrorType	_error;
}
