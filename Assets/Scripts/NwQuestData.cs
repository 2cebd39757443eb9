/*
 * Command that loads a quest by id: the id goes in the URL and exec runs directly, with no
 * tutorial branch. makeData parses both the entry and the viewer status header.
 */
using UnityEngine;
using System.Collections;

public class NwQuestData : NwCmdBase
{
	public enum ErrorType
	{
		NONE,
		FORBIDDEN,				// 他人に対してアクセスしようとした場合
	}
	
	NwDataQuestData _data = null;
	NwSDataViewerStatusHeader _viewer = null;
	ErrorType _error;
	
	public NwQuestData() {
	}
	
	public void execCmd(long questId) {
		init();
		
		setUrlParam( questId.ToString() );
		
		_data = null;
		
		exec();
	}
	
	protected override void makeData() {
		_data = new NwDataQuestData( _result["entry"] as Hashtable );
		_viewer = new NwSDataViewerStatusHeader( _result["viewer"] as Hashtable );
	}
	
	protected override NwCmdBase.ParseError checkError(Hashtable result) {
		// forbidden is the only known error and returns INCONSISTENT; other codes return
		// PARSE_ERROR.
		NwCmdBase.ParseError ret = NwCmdBase.ParseError.INCONSISTENT;
		string error = result["error"].ToString();
		
		switch (error) {
		case "forbidden":			_error = ErrorType.FORBIDDEN;				break;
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
