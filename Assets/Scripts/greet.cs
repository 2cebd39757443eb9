/*
 * Builds and parses the greeting commands: sending a greeting with a message, deleting a greeting,
 * and fetching a page of greetings for a user. Each command derives from NwCmdBase. Its execCmd
 * calls init, sets URL segments and parameters, and calls exec. Its makeData override turns the
 * hashtable in _result into the NwData objects that getData returns. NwGreetDelete also overrides
 * checkError to map the server's error string onto its own ErrorType.
 */
using System;
using System.Collections;

public class NwDataGreetAction
{
	public	int				added_gacha_point;		// 獲得したガチャポイント
	public	int				got_gacha_point;		// 獲得したガチャポイント
	public	int				rest_greet_count;		// 残挨拶可能回数
	
	public NwDataGreetAction( Hashtable result )
	{
		added_gacha_point = int.Parse( result["addedGachaPoint"].ToString() );
		// gotGachaPoint may be absent, and then it reads as 0. addedGachaPoint and restGreetCount
		// are required: a missing key or non-numeric text makes the parse throw.
		got_gacha_point = result.ContainsKey("gotGachaPoint") ? int.Parse( result["gotGachaPoint"].ToString() ) : 0;
		rest_greet_count = int.Parse( result["restGreetCount"].ToString() );
	}
}

public class NwDataGreetList
{
	public	long			id;						// ID
	public	NwSDataUser		user;					// GreetしたUser
	public	string			message;				// メッセージ
	public	string			greeted_time;			// Greetした日時
	
	public NwDataGreetList( Hashtable result )
	{
		id = long.Parse( result["id"].ToString() );
		message = result["message"].ToString();
		greeted_time = result["greetedTime"].ToString();
		user = new NwSDataUser( result["user"] as Hashtable );
	}
}

public class NwGreetAction : NwCmdBase
{
	NwDataGreetAction	_data;

	public NwGreetAction()
	{
	}
	
	public void execCmd( 
		long	userId,		// UserID
		string	message)	// メッセージ
	{
		init();
		setUrlParam( userId.ToString() );
		setUTF8Param( "message", message );
		// Cleared before exec, so getData returns null unless makeData has rebuilt it since this
		// call.
		_data = null;
		exec();
	}

	protected override void makeData()
	{
		_data = new NwDataGreetAction( _result["entry"] as Hashtable );
	}

	public NwDataGreetAction getData()
	{
		return _data;
	}
}

public class NwGreetDelete : NwCmdBase
{
	NwGreetDelete.ErrorType	_error;			// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    HAS_NOT_DELETE_PERMISSION,		// 削除権限がない場合を示します。
	}
#endregion

	public NwGreetDelete()
	{
	}
	
	public void execCmd( 
		long	userId,		// UserID
		long	greetId		// Greet ID
	)
	{
		init();		
		setUrlParam( userId.ToString() );
		setUrlParam( greetId.ToString() );
		exec();
	}
	
	protected override void makeData()
	{
		_error = ErrorType.NONE;
	}
	
	protected override ParseError checkError( Hashtable result )
	{
		ParseError	err = ParseError.INCONSISTENT;			// パースエラー情報
	    string		str = result["error"].ToString();		// エラー文字列
		
		// Only "has_not_delete_permission" is recognised: it records HAS_NOT_DELETE_PERMISSION and
		// keeps INCONSISTENT as the result. Any other error string returns PARSE_ERROR and leaves
		// _error unchanged.
		if ( str.CompareTo("has_not_delete_permission") == 0 )
		{ _error = ErrorType.HAS_NOT_DELETE_PERMISSION; }
		else
		{ err = ParseError.PARSE_ERROR; }
		
		return err;
	}
	
	public NwGreetDelete.ErrorType getError()
	{
		return _error;
	}
}

public class NwGreetList : NwCmdBase
{
	public	int						total_results;		// 総件数
	public	int						items_per_page;		// 1ページの件数
	NwDataGreetList[]				_data;				// 取得したデータ
	
	public NwGreetList()
	{
	}
	
	public void execCmd(
		long	userId,
		int		count,
		int		offset = -1
	)
	{
		init();		
		setUrlParam( userId.ToString() );
		setIntParam( "count", count );
		// -1 is the default and means no offset parameter is sent at all; any other value,
		// including 0, is sent.
		if ( offset != -1 )
		{ setIntParam( "offset", offset ); }
		_data = null;
		exec();
	}
	
	protected override void makeData()
	{
		ArrayList	entries = _result["entry"] as ArrayList;
		int			entry_num= entries.Count;
		// An empty entry list leaves _data null rather than a zero-length array, so callers of
		// getData must check for null.
		if ( entry_num > 0 )
		{
			_data = new NwDataGreetList[entry_num];
			for ( int i = 0; i < entry_num; i++ )
			{
				_data[i] = new NwDataGreetList( entries[i] as Hashtable );
			}
		}
		else
		{
			_data = null;
		}
	}
	
	public NwDataGreetList[] getData()
	{
		return _data;
	}
}
