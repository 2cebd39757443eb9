/*
 * Defines the guild network commands and the data objects their replies are parsed into. The
 * commands cover creating, viewing and dissolving a guild; requesting, cancelling and answering
 * join requests and invitations; listing and purging members; and editing the guild message. Each
 * command derives from NwCmdBase: execCmd calls init, adds URL segments and parameters, and calls
 * exec. makeData builds NwData objects from _result and, in classes with an ErrorType, sets _error
 * to NONE. Where checkError is overridden, it maps a known server error string onto that ErrorType
 * and returns INCONSISTENT, or returns PARSE_ERROR for anything else.
 */
using System;
using System.Collections;

public class NwDataGuildCreate
{
	public	long			id;						// ギルドID
	
	public NwDataGuildCreate( Hashtable result )
	{
		id = long.Parse( result["id"].ToString() );
	}
}

public class NwDataGuildData
{
	public	long			id;						// ギルドID
	public	string			name;					// ギルド名
	public	string			message;				// ギルドメッセージ
	public	string			group_ex_id;			// 所属するコミュニティのID
	public	int				level;					// ギルドレベル
	public	int				exp;					// ギルドEXP
	public	int				max_member_count;		// 最大メンバー数
	public	int				member_count;			// ギルドメンバー数
	public	NwSDataUser		master_user;			// ギルドマスタのユーザ情報
	public	bool			auto_reception_flag;	// 自動受付
	public	bool			member_flag;			// ユーザに対し所属状態
	/// <summary>
	/// Not read from the reply: the constructor leaves it false, and NwGuildData.setSubMaster fills
	/// it in after both the guild and the viewer are parsed.
	/// </summary>
	public	bool			sub_master_flag;		// ユーザに対しサブマスタか
	public	bool			master_flag;			// ユーザに対しマスタか
	public	int				unfinished_entry_count;	// 申請中総数
	public	string			formed_time;			// ギルド作成日
	
	public NwDataGuildData( Hashtable result )
	{
		// Only id and name are required. Every other key is optional and falls back to
		// NwConfig.PARAM_NONE_INT, NwConfig.PARAM_NONE_STR, string.Empty, false, 0 or null, so
		// callers must tell these placeholders apart from real values.
		id = long.Parse( result["id"].ToString() );
		name = result["name"].ToString();
		message = result.ContainsKey("message") ? result["message"].ToString() : string.Empty;
		group_ex_id = result.ContainsKey("groupExId") ? result["groupExId"].ToString() : string.Empty;
		level = result.ContainsKey("level") ? int.Parse(result["level"].ToString()) : NwConfig.PARAM_NONE_INT;
		exp = result.ContainsKey("exp") ? int.Parse( result["exp"].ToString() ) : NwConfig.PARAM_NONE_INT;
		max_member_count = result.ContainsKey("maxMemberCount") ? int.Parse( result["maxMemberCount"].ToString() ) : NwConfig.PARAM_NONE_INT;
		// Unlike the other counts, a missing memberCount becomes 0 rather than PARAM_NONE_INT.
		member_count = result.ContainsKey("memberCount") ? int.Parse( result["memberCount"].ToString() ) : 0;
		master_user = result.ContainsKey("masterUser") ? new NwSDataUser( result["masterUser"] as Hashtable ) : null;
		// bool.Parse accepts "true" or "false" in any letter case and throws on any other text, so
		// a present but malformed flag fails the whole parse.
		auto_reception_flag = result.ContainsKey("autoReceptionFlag") ? bool.Parse( result["autoReceptionFlag"].ToString() ) : false;
		member_flag = result.ContainsKey("memberFlag") ? bool.Parse( result["memberFlag"].ToString() ) : false;
		master_flag = result.ContainsKey("masterFlag") ? bool.Parse( result["masterFlag"].ToString() ) : false;
		unfinished_entry_count = result.ContainsKey("unfinishedEntryCount") ? int.Parse(result["unfinishedEntryCount"].ToString()) : NwConfig.PARAM_NONE_INT;
		formed_time = result.ContainsKey("formedTime") ? result["formedTime"].ToString() : NwConfig.PARAM_NONE_STR;
	}
}	

public class NwDataGuildEntriesList
{
	public	long			id;						// ギルド加入申請ID
	public	string			kind;					// kind
	public	string			status;					// 申請状態
	public	string			requested_time;			// 申請日時
	public	NwSDataUser		user;					// ユーザ
	
	public NwDataGuildEntriesList( Hashtable result )
	{
		// Every key here is required, unlike NwDataGuildData; a missing key or a non-numeric id
		// throws.
		id = long.Parse( result["id"].ToString() );
		kind = result["kind"].ToString();
		status = result["status"].ToString();
		requested_time = result["requestedTime"].ToString();
		user = new NwSDataUser( result["user"] as Hashtable );
	}
}

public class NwDataGuildEntry
{
	public	bool			can_joined;			// ギルド加入申請できるか
	
	public NwDataGuildEntry( Hashtable result )
	{
		// canJoined is required; a missing key or non-boolean text throws.
		can_joined = bool.Parse( result["canJoined"].ToString() );
	}
}

public class NwDataGuildMemberList
{
	public	long			id;						// ユーザーID
	public	int				guild_exp;				// ギルド加入後、どれくらいの貢献度があるか
	public	string			joined_time;			// ギルド加入日
	public	NwSDataUser		user;					// ユーザ情報
	public	string			last_login;				// 最終ログイン
	public	bool			grant_role_flg;			// 指定したユーザーに対して、役割を付与する権限があるかどうか
	public	bool			revok_role_flg;			// 指定したユーザーに対して、役割を外す権限があるかどうか
	public	bool			purge_flg;				// メンバーを除籍する権限があるかどうか
	public	string			post_name;				// 現在の役割の名前
	public	string			post_kind;				// 現在の役割の種類
	public	bool			is_master;				// マスターかフラグ
	public	bool			is_sub_master;			// サブマスターかフラグ
	
	public NwDataGuildMemberList( Hashtable result )
	{
		// id, guildExp, joinedTime and user are required. lastAccessedTime falls back to an empty
		// string, and the three permission flags fall back to false when absent.
		id = long.Parse( result["id"].ToString() );
		guild_exp = int.Parse( result["guildExp"].ToString() );
		joined_time = result["joinedTime"].ToString();
		user = new NwSDataUser( result["user"] as Hashtable );
		last_login = result.ContainsKey("lastAccessedTime") ? result["lastAccessedTime"].ToString() : string.Empty;
		grant_role_flg = result.ContainsKey("grantableRoleFlag") ? bool.Parse( result["grantableRoleFlag"].ToString() ) : false;
		revok_role_flg = result.ContainsKey("revokableRoleFlag") ? bool.Parse( result["revokableRoleFlag"].ToString() ) : false;
		purge_flg = result.ContainsKey("purgeableFlag") ? bool.Parse( result["purgeableFlag"].ToString() ) : false;
		// When the role object is present, its name and kind are both required. Without it, both
		// strings stay empty and is_master and is_sub_master keep their default false.
		if( result.ContainsKey("role") ){
			Hashtable postdata = result["role"] as Hashtable;
			post_name = postdata["name"].ToString();
			post_kind = postdata["kind"].ToString();
			_setPostFlag( post_kind );
		}
		else{
			post_name = string.Empty;
			post_kind = string.Empty;
		}
	}
	
	/// <summary>
	/// Compares the role kind exactly and case-sensitively. "Master" sets only is_master,
	/// "SubMaster" sets only is_sub_master, and any other kind leaves both false.
	/// </summary>
	private void _setPostFlag( string kind )
	{	
		is_master = ( kind == "Master" );
		is_sub_master = ( kind == "SubMaster" );
	}
}

public class NwDataPostListData
{
	public	string			name;					// 役割名
	public	string			kind;					// 役割の種類
	public	string			description;			// 説明
	public	int				cur_grant_cnt;			// 現在付与している数
	public	int				max_grant_cnt;			// 最大付与できる数。0の場合は制限なし
	public	bool			grant_flg;				// 対象レコードに付与できるか返します。
	
	public NwDataPostListData( Hashtable data )
	{
		// Every key is required; a missing key, or number or flag text that cannot be parsed,
		// throws.
		name = data["name"].ToString();
		kind = data["kind"].ToString();
		description = data["abilityDescription"].ToString();
		cur_grant_cnt = int.Parse( data["currentGrantCount"].ToString() );
		max_grant_cnt = int.Parse( data["maxGrantCount"].ToString() );
		grant_flg = bool.Parse( data["grantFlag"].ToString() );
	}
}

public class NwDataUserGuildEntriesList
{
	public	long			id;						// ギルド加入申請ID
	public	string			kind;					// KIND 
	public	string			status;					// 申請中
	public	string			reguested_time;			// 申請時間
	public	NwDataGuildData	guild;					// ギルド情報
	public	NwSDataUser		actor_user;				// スカウトしてきたユーザ情報
	
	public NwDataUserGuildEntriesList( Hashtable result )
	{
		id = long.Parse( result["id"].ToString() );
		kind = result["kind"].ToString();
		status = result["status"].ToString();
		reguested_time = result["requestedTime"].ToString();
		// The nested guild goes through NwDataGuildData, so its optional fields get the same
		// fallbacks as a directly fetched guild.
		guild = new NwDataGuildData( result["guild"] as Hashtable );
		actor_user = new NwSDataUser( result["actor"] as Hashtable );
	}
}

public class NwGuildCreate : NwCmdBase
{
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    ALREADY_JOINED,			// 既にグループに加入、申請中の場合を示します。
	}
#endregion

	NwDataGuildCreate	_data;
	NwGuildCreate.ErrorType	_error;							// パースエラー情報

	public NwGuildCreate()
	{
	}
	
	public void execCmd(
		string	name)	// ギルド名
	{
		init();
		setUTF8Param( "name", name );
		_data = null;
		exec();
	}
	
	protected override void makeData()
	{
		// The new guild's ID comes from the "entry" object of the reply.
		_data = new NwDataGuildCreate( _result["entry"] as Hashtable );
		_error = ErrorType.NONE;
	}
	
	protected override ParseError checkError( Hashtable result )
	{
		ParseError	err = ParseError.INCONSISTENT;			// パースエラー情報
	    string		str = result["error"].ToString();		// エラー文字列
		// Only "already_joined" is recognised. Any other string returns PARSE_ERROR and leaves
		// _error as it was.
		if ( str.CompareTo("already_joined") == 0 )
		{ _error = ErrorType.ALREADY_JOINED; }
		else
		{ err = ParseError.PARSE_ERROR; }
		return err;
	}
	
	public NwDataGuildCreate getData()
	{
		return _data;
	}
	
	public NwGuildCreate.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildData : NwCmdBase
{
	NwSDataGuildViewer	_viewer;						// ステータス情報
	NwDataGuildData		_data;							// ギルド情報
	NwGuildData.ErrorType	_error;						// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    NOT_FOUND,			// 指定したギルドが存在しない場合を示します。
	}
#endregion

	public NwGuildData()
	{
	}
	
	public void execCmd(
		long	guildId = -1)	// guildID
	{		
		init();
		// The default -1 requests the caller's own guild through the "@me" segment; any other
		// value is sent as the numeric ID.
		if ( guildId == -1 )
		{
			setUrlParam( "@me" );
		}
		else
		{
			setUrlParam( guildId.ToString() );
		}
		_data = null;
		exec();
	}
	
	protected override void makeData()
	{
		// The viewer must be parsed and the guild built before setSubMaster runs, because that
		// step combines the viewer's grant permission with the guild's master_flag.
		_viewer = new NwSDataGuildViewer( _result["viewer"] as Hashtable );
		_data = new NwDataGuildData( _result["entry"] as Hashtable );
		setSubMaster();
		_error = ErrorType.NONE;
	}
	
	protected override ParseError checkError( Hashtable result )
	{
		ParseError	err = ParseError.INCONSISTENT;			// パースエラー情報
	    string		str = result["error"].ToString();		// エラー文字列
		
		switch( str ){
		case "not_found" :
			_error = ErrorType.NOT_FOUND;
			break;
		default :
			err = ParseError.PARSE_ERROR;
			break;
		}
		
		return err;
	}
	
	// viewerから取得できないのでデータ設定後に移す
	private void setSubMaster()
	{
		// Example: master_flag false and grant_perm_flg true gives true. A master with the same
		// permission gets false, so sub_master_flag is only set for a non-master.
		_data.sub_master_flag = ( !_data.master_flag && _viewer.grant_perm_flg );
	}
	
	public NwDataGuildData getData()
	{
		return _data;
	}
	
	public NwSDataGuildViewer getViewer()
	{
		return _viewer;
	}	
	
	public NwGuildData.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildDissolve : NwCmdBase
{
	NwGuildDissolve.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    ALREADY_DISSOLVED,			// 既にグループが解散されている場合を示します。
	    HAS_NOT_DISSOLVE_PERMISSION,	// グループの解散権限がない場合を示します。
	}
#endregion
	
	public NwGuildDissolve()
	{
	}
	
	public void execCmd( 
		long	guildId)	// グループID
	{
		init();
		// Only the guild ID is sent, and the reply carries no data, so makeData just resets
		// _error.
		setUrlParam( guildId.ToString() );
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
		
		// Two server strings are recognised, and both keep INCONSISTENT as the return value;
		// anything else returns PARSE_ERROR.
		switch( str ){
		case "already_dissolved" :
			_error = ErrorType.ALREADY_DISSOLVED;
			break;
		case "has_not_dissolve_permission" :
			_error = ErrorType.HAS_NOT_DISSOLVE_PERMISSION;
			break;
		default :
			err = ParseError.PARSE_ERROR;
			break;
		}
		
		return err;
	}
	
	public NwGuildDissolve.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildEntriesList : NwCmdBase
{
	NwSDataGuildViewer				_owner;				// ギルド情報
	NwDataGuildEntriesList[]		_data;				// データ
	NwGuildEntriesList.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    HAS_NOT_EMPLOY_PERMISSION,		// ギルド加入申請を受理拒否する権限がない場合を示します。
	}
#endregion

	public NwGuildEntriesList()
	{
	}
	
	public void execCmd(
		long	guildId,
		int		count,
		int		offset = -1
	)
	{
		init();		
		setUrlParam( guildId.ToString() );
		setIntParam( "count", count );
		// -1 omits the offset parameter, as in the other paged lists.
		if ( offset != -1 )
		{ setIntParam( "offset", offset ); }
		_data = null;
		_owner = null;
		exec();
	}
	
	protected override void makeData()
	{
		// The owner object is required and is parsed before the entries. An empty entry list
		// leaves _data null rather than an empty array.
		_owner = new NwSDataGuildViewer( _result["owner"] as Hashtable );
		ArrayList	entries = _result["entry"] as ArrayList;
		int			entry_num= entries.Count;
		if ( entry_num > 0 )
		{
			_data = new NwDataGuildEntriesList[entry_num];
			for ( int i = 0; i < entry_num; i++ )
			{
				_data[i] = new NwDataGuildEntriesList( entries[i] as Hashtable );
			}
		}
		else
		{
			_data = null;
		}
		_error = ErrorType.NONE;
	}
	
	protected override ParseError checkError( Hashtable result )
	{
		ParseError	err = ParseError.INCONSISTENT;			// パースエラー情報
	    string		str = result["error"].ToString();		// エラー文字列
		if ( str.CompareTo("has_not_employ_permission") == 0 )
		{ _error = ErrorType.HAS_NOT_EMPLOY_PERMISSION; }
		else
		{ err = ParseError.PARSE_ERROR; }
		return err;
	}
	
	public NwDataGuildEntriesList[] getData()
	{
		return _data;
	}
	
	public	NwSDataGuildViewer	getOwner()
	{
	 	return _owner;
	}
	
	public NwGuildEntriesList.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildEntry : NwCmdBase
{
	NwDataGuildEntry	_data;						// ステータス情報
	NwGuildEntry.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    ALREADY_JOINED,			// 既にグループに加入、申請中の場合を示します。
	    OVER_LIMIT,				// 申請中総数が最大制限を超過した場合を示します。
	    ALREADY_ADD_REQUESTED,	// 既に同じグループに加入申請した場合を示します。
	    NOT_FOUND,				// 指定したグループが存在しない場合を示します。
	    NOT_MEMBER,				// メンバーではない場合を示します。
	}
#endregion

	public NwGuildEntry()
	{
	}
	
	public void execCmd(
		long	guildId)	// guildID
	{		
		init();		
		setUrlParam( guildId.ToString() );
		_data = null;
		exec();
	}
	
	protected override void makeData()
	{
		_data = new NwDataGuildEntry( _result["entry"] as Hashtable );
		_error = ErrorType.NONE;
	}
	
	protected override ParseError checkError( Hashtable result )
	{
		ParseError	err = ParseError.INCONSISTENT;			// パースエラー情報
	    string		str = result["error"].ToString();		// エラー文字列
		
		// already_joined, over_limit, already_add_requested and not_found each set their ErrorType
		// and return INCONSISTENT; any other string returns PARSE_ERROR.
		switch( str ){
		case "already_joined" :
			_error = ErrorType.ALREADY_JOINED;
			break;
		case "over_limit" :
			_error = ErrorType.OVER_LIMIT;
			break;
		case "already_add_requested" :
			_error = ErrorType.ALREADY_ADD_REQUESTED;
			break;
		case "not_found" :
			_error = ErrorType.NOT_FOUND;
			break;
		default :
			err = ParseError.PARSE_ERROR;
			break;
		}
		
		return err;
	}
	
	public NwDataGuildEntry getData()
	{
		return _data;
	}	
	
	public NwGuildEntry.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildEntryCancel : NwCmdBase
{
	NwGuildEntryCancel.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    ALREADY_REJECTED,		// ユーザーによる申請撤回、ギルド長による申請拒否済み場合
	    NOT_FOUND,				// 指定したギルドが存在しない場合を示します。
	}
#endregion
	
	public NwGuildEntryCancel()
	{
	}
	
	public void execCmd( 
		long	guildId,
		long	entryId)
	{
		init();
		// The guild ID is set before the entry ID as the two URL segments.
		setUrlParam( guildId.ToString() );
		setUrlParam( entryId.ToString() );		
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
		
		// already_rejected and not_found each set their ErrorType and keep INCONSISTENT; any other
		// string returns PARSE_ERROR.
		if ( str.CompareTo("already_rejected") == 0 )
		{ _error = ErrorType.ALREADY_REJECTED; }
		else if ( str.CompareTo("not_found") == 0 )
		{ _error = ErrorType.NOT_FOUND; }
		else
		{ err = ParseError.PARSE_ERROR; }
		
		return err;
	}
	
	public NwGuildEntryCancel.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildEntryEmploy : NwCmdBase
{
	NwGuildEntryEmploy.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    ALREADY_JOINED,				// 既に加入済みの場合を示します。
	    ALREADY_REJECTED,			// 既に拒否済みの場合を示します
	    OVER_LIMIT,					// ギルド最大人数を超えた場合を示します。
	    HAS_NOT_EMPLOY_PERMISSION,	// 申請を受理拒否する権限がない場合を示します。
	}
#endregion
	
	public NwGuildEntryEmploy()
	{
	}
	
	public void execCmd( 
		long	guildId,
		long	entryId,
		bool	isOK)
	{
		init();
		setUrlParam( guildId.ToString() );
		setUrlParam( entryId.ToString() );
		// isOK picks the status parameter: true sends "Ok" and false sends "Ng".
		if ( isOK )
		{
			setStrParam( "status", "Ok" );
		}
		else
		{
			setStrParam( "status", "Ng" );
		}		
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

		// Four server strings are recognised, each keeping INCONSISTENT; any other string returns
		// PARSE_ERROR with _error unchanged.
		switch( str ){
		case "already_joined" :
			_error = ErrorType.ALREADY_JOINED;
			break;
		case "already_rejected" :
			_error = ErrorType.ALREADY_REJECTED;
			break;
		case "over_limit" :
			_error = ErrorType.OVER_LIMIT;
			break;
		case "has_not_employ_permission" :
			_error = ErrorType.HAS_NOT_EMPLOY_PERMISSION;
			break;
		default :
			err = ParseError.PARSE_ERROR;
			break;
		}
		
		return err;
	}
	
	public NwGuildEntryEmploy.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildInvitationsList : NwCmdBase
{
	public	int					total_results;		// 総件数
	public	int					items_per_page;		// 1ページの件数
	NwDataGuildEntriesList[]	_data;					// データ
	NwSDataGuildViewer			_owner;					// Viewer情報
	NwGuildInvitationsList.ErrorType	_error;			// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    HAS_NOT_EMPLOY_PERMISSION,		// ギルド加入申請を受理拒否する権限がない場合を示します。
	}
#endregion

	public NwGuildInvitationsList()
	{
	}
	
	public void execCmd(
		long	guildId,
		int		count,
		int		offset = -1
	)
	{
		init();		
		setUrlParam( guildId.ToString() );
		setIntParam( "count", count );
		if ( offset != -1 )
		{ setIntParam( "offset", offset ); }
		_data = null;
		_owner = null;
		exec();
	}
	
	protected override void makeData()
	{
		_owner = new NwSDataGuildViewer( _result["owner"] as Hashtable );
		ArrayList	entries = _result["entry"] as ArrayList;
		int			entry_num= entries.Count;
		// Unlike NwGuildEntriesList, an empty entry list gives a zero-length array, not null.
		// totalResults and itemsPerPage are also required here and are stored in the public
		// fields.
		_data = new NwDataGuildEntriesList[entry_num];
		for ( int i = 0; i < entry_num; i++ )
		{
			_data[i] = new NwDataGuildEntriesList( entries[i] as Hashtable );
		}
		total_results = int.Parse( _result["totalResults"].ToString() );
		items_per_page = int.Parse( _result["itemsPerPage"].ToString() );
		_error = ErrorType.NONE;
	}
	
	protected override ParseError checkError( Hashtable result )
	{
		ParseError	err = ParseError.INCONSISTENT;			// パースエラー情報
	    string		str = result["error"].ToString();		// エラー文字列
		if ( str.CompareTo("has_not_employ_permission") == 0 )
		{ _error = ErrorType.HAS_NOT_EMPLOY_PERMISSION; }
		else
		{ err = ParseError.PARSE_ERROR; }
		return err;
	}
	
	public NwDataGuildEntriesList[] getData()
	{
		return _data;
	}
	
	public	NwSDataGuildViewer	getOwner()
	{
	 	return _owner;
	}
	
	public NwGuildInvitationsList.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildInvite : NwCmdBase
{
	NwGuildInvite.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    ALREADY_JOINED,				// 対象ユーザーが既にグループに所属している場合を示します。
	    ALREADY_INVITE_REQUESTED,	// 対象ユーザーに対し、既に同じグループから誘い申請している場合を示します。
	    OVER_LIMIT,					// グループの最大人数を超えた場合を示します。
	}
#endregion
	
	public NwGuildInvite()
	{
	}
	
	public void execCmd( 
		long	userId,		// 対象ユーザーID
		long	guildId = -1)	// ギルドID
	{
		init();
		// -1 targets the caller's own guild via "@me". The guild segment is set before the user
		// segment.
		if( guildId == -1 ){
			setUrlParam( "@me" );
		}
		else{
			setUrlParam( guildId.ToString() );
		}
		setUrlParam( userId.ToString() );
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
		
		switch( str ){
		case "already_joined" :
			_error = ErrorType.ALREADY_JOINED;
			break;
		case "over_limit" :
			_error = ErrorType.OVER_LIMIT;
			break;
		case "already_invite_requested" :
			_error = ErrorType.ALREADY_INVITE_REQUESTED;
			break;
		default :
			err = ParseError.PARSE_ERROR;
			break;
		}
		
		return err;
	}
	
	public NwGuildInvite.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildInviteCancel : NwCmdBase
{
	NwGuildInviteCancel.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    ALREADY_REJECTED,				// ユーザーによる申請撤回、ギルド長による申請拒否済み場合
	}
#endregion
	
	public NwGuildInviteCancel()
	{
	}
	
	public void execCmd( 
		long	userId,
		long	guildId)
	{
		init();
		// The user ID is set before the guild ID, the reverse of the segment order in
		// NwGuildInvite.
		setUrlParam( userId.ToString() );
		setUrlParam( guildId.ToString() );		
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
		
		switch( str ){
		case "already_rejected" :
			_error = ErrorType.ALREADY_REJECTED;
			break;
		default :
			err = ParseError.PARSE_ERROR;
			break;
		}
		
		return err;
	}
	
	public NwGuildInviteCancel.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildInviteDecide : NwCmdBase
{
	NwGuildInviteDecide.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    ALREADY_JOINED,				// 既に加入済みの場合を示します。
	    ALREADY_REJECTED,			// 既に拒否済みの場合を示します
	    OVER_LIMIT,					// ギルド最大人数を超えた場合を示します。
	    NOT_FOUND,					// 指定したギルドが存在しない場合を示します。
	}
#endregion
	
	public NwGuildInviteDecide()
	{
	}
	
	public void execCmd(
		long	guildid,
		bool	isOk)
	{		
		init();
		// Only the guild ID goes in the URL; the decision goes in the status parameter as "Ok" or
		// "Ng".
		setUrlParam( guildid.ToString() );
		if ( isOk )
		{
			setStrParam( "status", "Ok" );
		}
		else
		{
			setStrParam( "status", "Ng" );
		}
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
		
		switch( str ){
		case "already_joined" :
			_error = ErrorType.ALREADY_JOINED;
			break;
		case "already_rejected" :
			_error = ErrorType.ALREADY_REJECTED;
			break;
		case "over_limit" :
			_error = ErrorType.OVER_LIMIT;
			break;
		case "not_found" :
			_error = ErrorType.NOT_FOUND;
			break;
		default :
			err = ParseError.PARSE_ERROR;
			break;
		}
		
		return err;
	}
	
	public NwGuildInviteDecide.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildMemberList : NwCmdBase
{
	NwDataGuildMemberList[]	_data;						// 取得データ
	public	int				total_results;				// 総件数
	public	int				items_per_page;				// 1ページの件数
	public	int				member_cnt;				// 総メンバー数
	
	public NwGuildMemberList()
	{
	}
	
	public void execCmd(
		long	guildId,
		int		count = 10,
		int		offset = 0,
		bool	isRanking = false)
	{		
		init();		
		_data = null;
		setUrlParam( guildId.ToString() );
		// count defaults to 10 and offset to 0, and offset is always sent, unlike the other list
		// commands. isRanking adds a sortBy parameter of "Ranking"; otherwise no sort parameter is
		// sent.
		setIntParam( "count", count );
		setIntParam( "offset", offset );
		if( isRanking ){
			setStrParam( "sortBy", "Ranking" );
		}
		exec();
	}
	
	protected override void makeData()
	{
		total_results = int.Parse( _result["totalResults"].ToString() );
		items_per_page = int.Parse( _result["itemsPerPage"].ToString() );
		// The total member count comes from owner.guild.memberCount, separately from the entry
		// list.
		setMemberCount( _result["owner"] as Hashtable );
		ArrayList	entries = _result["entry"] as ArrayList;
		int			entry_num= entries.Count;
		// An empty entry list leaves _data null rather than a zero-length array.
		if ( entry_num > 0 )
		{
			_data = new NwDataGuildMemberList[entry_num];
			for ( int i = 0; i < entry_num; i++ )
			{
				_data[i] = new NwDataGuildMemberList( entries[i] as Hashtable );
			}
		}
		else
		{
			_data = null;
		}
	}
	
	private void setMemberCount( Hashtable data )
	{
		// Both the owner object and its nested guild object are required; if either is missing,
		// the lookup or parse throws.
		Hashtable guild_data = data["guild"] as Hashtable;
		member_cnt = int.Parse( guild_data["memberCount"].ToString() );
	}	
	
	public NwDataGuildMemberList[] getData()
	{
		return _data;
	}
}

public class NwGuildMemberPurge : NwCmdBase
{
	NwGuildMemberPurge.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    ALREADY_WITHDREW,				// 対象ユーザーが既に除籍されている場合を示します。
	    HAS_NOT_PURGE_PERMISSION,		// 対象ユーザーを除籍する権限がない場合を示します。
	}
#endregion
	
	public NwGuildMemberPurge()
	{
	}
	
	public void execCmd( 
		long	guildId,		// GuildID
		long	userId)			// UserID
	{		
		init();
		// The guild ID is set before the user ID.
		setUrlParam( guildId.ToString() );
		setUrlParam( userId.ToString() );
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
		
		switch( str ){
		case "already_withdrew" :
			_error = ErrorType.ALREADY_WITHDREW;
			break;
		case "has_not_purge_permission" :
			_error = ErrorType.HAS_NOT_PURGE_PERMISSION;
			break;
		default :
			err = ParseError.PARSE_ERROR;
			break;
		}
		
		return err;
	}
	
	public NwGuildMemberPurge.ErrorType getError()
	{
		return _error;
	}
}

public class NwGuildMessageEdit : NwCmdBase
{
	NwGuildMessageEdit.ErrorType	_error;				// パースエラー情報
#region ErrorType
	public enum	ErrorType
	{
		NONE = 0,
	    HAS_NOT_EDIT_PERMISSION,		// 接続ユーザに編集権限がない場合を示します。
	}
#endregion
		
	public NwGuildMessageEdit()
	{
	}
	
	public void execCmd( 
		long	guildId,				// ギルドID
		string	message)				// メッセージ	
	{
		init();
		setUrlParam( guildId.ToString() );
		// The free-text message goes through setUTF8Param, like the guild name and the greeting
		// message.
		setUTF8Param( "message", message );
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
		
		// Only "has_not_edit_permission" is recognised. Any other string returns PARSE_ERROR and
		// leaves _error as it was.
		if ( str.CompareTo("has_not_edit_permission") == 0 )
		{ _error = ErrorType.HAS_NOT_EDIT_PERMISSION; }
		else
		{ err = ParseError.PARSE_ERROR; }
		
		return err;
	}
	
	public NwGuildMessageEdit.ErrorType getError()
	{
		return _error;
	}
}
