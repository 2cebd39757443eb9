/*
 * Command for the all-receive request: it sends no parameters and always uses exec, and makeData
 * parses each element of the entry list into an NwDataRaidAllRecive.
 */
using UnityEngine;
using System.Collections;

public class NwRaidAllReceive : NwCmdBase {
	public enum ErrorType
	{
		NONE,
		ALREADY_RECEIVED,	// 報酬受け取り済み
	}
	
	NwDataRaidAllRecive[] _data = null;
	ErrorType _error;
	
	public NwRaidAllReceive() {
	}
	
	public void execCmd() {
		init();
		
		_data = null;
		
		exec();
	}
	
	protected override void makeData() {
		ArrayList entrys = _result["entry"] as ArrayList;
		
		int count = entrys.Count;
		
		// An empty entry list gives a zero-length array here, not null.
		_data = new NwDataRaidAllRecive[count];
		
		for( int i = 0; i < count; i++ )
		{
			_data[i] = new NwDataRaidAllRecive( entrys[i] as Hashtable );
		}
		
		// Resetting to NONE keeps an ALREADY_RECEIVED from an earlier call from showing after a
		// parsed response.
		_error = ErrorType.NONE;
	}
	
	protected override NwCmdBase.ParseError checkError(Hashtable result) {
		NwCmdBase.ParseError ret = NwCmdBase.ParseError.INCONSISTENT;
		string error = result["error"].ToString();
		
		switch (error) {
		case "already_received":	_error = ErrorType.ALREADY_RECEIVED;		break;
		default: 
			ret = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}
		
		return ret;
	}
	
	public NwDataRaidAllRecive[] getData() { return _data; }
	public ErrorType getError() { return _error; }
}
