/*
 * Parses player-versus-player responses and runs the PvP commands: listing opponents, loading one
 * opponent, starting a battle and finishing it. Each data class takes one response Hashtable and
 * copies its fields with Parse calls. Keys read without a ContainsKey check are required and throw
 * if missing; checked keys fall back to defaults. The NwCmdBase subclasses build the request in
 * execCmd from URL parts and parameters. makeData then wraps _result["entry"] in those data
 * classes (for the list, also "viewer" and the paging totals), and checkError maps server error
 * strings to each command's ErrorType.
 */
using System.Collections;

//-----------------------------------
// プレイヤー対戦 戦闘終了データ
//-----------------------------------
public class NwDataFinish
{
	/// <summary>
	/// Only status is required. Every other key is optional and defaults to 0, false or null, so
	/// callers must null-check return_url, events and user.
	/// </summary>
	public NwDataFinish(Hashtable data)
	{
		status				= NwEnemyConfig.getBattlResult( data["status"].ToString() );
		sub_area_id			= data.ContainsKey("subAreaId")				? long.Parse( data["subAreaId"].ToString() )					: 0;
		story_play_flag		= data.ContainsKey("storyAutoPlayFlag")		? bool.Parse( data["storyAutoPlayFlag"].ToString() )			: false;
		return_url			= data.ContainsKey("returnUrl")				? data["returnUrl"].ToString()									: null;
		events				= data.ContainsKey("events")				? new NwSDataRaidEvent(data["events"] as ArrayList)				: null;
		user				= data.ContainsKey("user")					? new NwSDataBattleFinishUser(data["user"] as Hashtable) 		: null;
	}

	public NwEnemyConfig.BattleResult	status;
	public long							sub_area_id;
	public bool							story_play_flag;
	public string						return_url;
	public NwSDataRaidEvent				events;
	public NwSDataBattleFinishUser		user;
}


//-----------------------------------
// ラストアタック情報
//-----------------------------------
public class NwDataLastAttackData
{
	/// <summary>
	/// useFinisherFlag and finisherPercentage must be present. lastFinisherPercentage falls back to
	/// 0, and finisherDamage falls back to NwConfig.PARAM_NONE_INT, so a damage equal to that
	/// constant means the server sent none.
	/// </summary>
	public NwDataLastAttackData(Hashtable data)
	{
		use_finisher_flag	= bool.Parse( data["useFinisherFlag"].ToString() );
		finisher_percentage	= float.Parse(data["finisherPercentage"].ToString());
		last_finisher_percentage = data.ContainsKey("lastFinisherPercentage") ? float.Parse(data["lastFinisherPercentage"].ToString()) :  0f;
		finisher_damage		= data.ContainsKey("finisherDamage")		? int.Parse(data["finisherDamage"].ToString())					: NwConfig.PARAM_NONE_INT;
		usedFinisherStatus	= data.ContainsKey("usedFinisherStatus")	? new NwSDataFinisherStatus(data["usedFinisherStatus"] as Hashtable): null;
	}
	public bool							use_finisher_flag;
	public float						finisher_percentage;
	public float						last_finisher_percentage;
	public int							finisher_damage;
	public NwSDataFinisherStatus		usedFinisherStatus;
	
	/// <summary>
	/// 使用したスキル情報
	/// </summary>
	public class NwSDataFinisherStatus
	{
		/// <summary>
		/// Both keys are required; status goes through the same NwEnemyConfig.getBattlResult
		/// mapping as the outer battle status.
		/// </summary>
		public	NwSDataFinisherStatus( Hashtable data )
		{
			otherRestLifePoint	= int.Parse(data["otherRestLifePoint"].ToString());
			status		= NwEnemyConfig.getBattlResult( data["status"].ToString() );
		}
		
		public	int				otherRestLifePoint;
		public	NwEnemyConfig.BattleResult	status;
	}
}



//-----------------------------------
// プレイヤー対戦 戦闘開始データ
//-----------------------------------
public class NwDataPvPAction
{
	/// <summary>
	/// The opponent is read from the "other" key into the same NwSDataRaidActionUser type as the
	/// player. The id is parsed with int.Parse and then widened to long, so it must fit in 32 bits
	/// or an OverflowException is thrown.
	/// </summary>
	public NwDataPvPAction(Hashtable data)
	{
		battle_id		= int.Parse(data["id"].ToString());
		status			= NwEnemyConfig.getBattlResult( data["status"].ToString() );
		user			= new NwSDataRaidActionUser(data["user"] as Hashtable);
		enemy			= new NwSDataRaidActionUser(data["other"] as Hashtable);
		script			= new NwSDataRaidScript(data["scripts"] as Hashtable);
	}

	public long							battle_id;
	public NwEnemyConfig.BattleResult	status;
	public bool							finish_flag;
	public NwSDataRaidActionUser		user;
	public NwSDataRaidActionUser		enemy;
	public NwSDataRaidScript			script;
}


//-----------------------------------
// プレイヤー対戦 プレイヤー対戦データ
//-----------------------------------
public class NwDataPvPData
{
	/// <summary>
	/// Every key except returnUrl and animation is required, including user and weapons; the rank
	/// values stay as the server's strings.
	/// </summary>
	public NwDataPvPData(Hashtable data)
	{
		id							= long.Parse(data["id"].ToString());
		nickname					= data["nickname"].ToString();
		job_avater_id				= long.Parse(data["jobAvatarId"].ToString());
		level						= int.Parse(data["level"].ToString());
		max_life_point				= int.Parse(data["maxLifePoint"].ToString());
		rest_life_point				= int.Parse(data["restLifePoint"].ToString());
		pvp_exp						= int.Parse(data["pvpExp"].ToString());
		pvp_rank					= data["pvpRank"].ToString();
		possible_pvp_count			= int.Parse(data["possiblePvpCount"].ToString());
		equipment_set_rank			= data["equipmentSetRank"].ToString();
		equipment_set_speed_rank	= data["equipmentSetSpeedRank"].ToString();
		job_avatar_image_version	= int.Parse(data["jobAvatarImageVersion"].ToString());
		return_url					= data.ContainsKey("returnUrl") ? data["returnUrl"].ToString() : null;
		animation					= data.ContainsKey("animation") ? new NwSDataAnimation(data["animation"] as Hashtable) : null;
		user						= new NwSDataRaidDataUser(data["user"] as Hashtable);
		setWeaponData( data["weapons"] as ArrayList );
	}

	// PvP 相手情報
	public long							id;
	public string						nickname;
	public long							job_avater_id;
	public int							level;
	public int							max_life_point;
	public int							rest_life_point;
	public int							pvp_exp;
	public string						pvp_rank;
	public int							possible_pvp_count;
	public string						equipment_set_rank;
	public string						equipment_set_speed_rank;
	public int							job_avatar_image_version;
	public string						return_url;
	public NwSDataAnimation				animation;
	public NwSDataRaidDataUser			user;
	public NwSDataRaidEnemyWeapon[]		weapons;		// 旗立てアイテム

	/// <summary>
	/// An empty list leaves weapons null rather than a zero-length array. For example, two entries
	/// fill weapons[0] and weapons[1] in server order. data must not be null, or data.Count throws.
	/// </summary>
	public void setWeaponData(ArrayList	data)
	{
		// 旗立てアイテム取得
		int dropWeaponCount = data.Count;

		if (dropWeaponCount > 0) {
			weapons = new NwSDataRaidEnemyWeapon[dropWeaponCount];
			for (int i = 0; i < dropWeaponCount; ++i) {
				weapons[i] = new NwSDataRaidEnemyWeapon( data[i] as Hashtable );
			}
		}else {
			weapons = null;
		}
	}
}


//-----------------------------------
// プレイヤー対戦 プレイヤー対戦一覧
//-----------------------------------
public class NwDataPvPListData
{
	/// <summary>
	/// All keys are required. Field names differ from the JSON names: nickname is stored in name,
	/// possiblePvpCount in can_pvp_cnt, and equipmentSetRank in deck_rank.
	/// </summary>
	public NwDataPvPListData(Hashtable data)
	{
		id						= long.Parse( data["id"].ToString() );
		avater_id				= long.Parse( data["jobAvatarId"].ToString() );
		name					= data["nickname"].ToString();
		level					= int.Parse( data["level"].ToString() );
		pvp_exp					= int.Parse( data["pvpExp"].ToString() );
		pvp_rank				= data["pvpRank"].ToString();
		can_pvp_cnt				= int.Parse( data["possiblePvpCount"].ToString() );
		deck_rank				= data["equipmentSetRank"].ToString();	// ※プレイヤー情報にデッキ情報含まれている
		speed_rank				= data["equipmentSetSpeedRank"].ToString();	// ※プレイヤー情報にデッキ情報含まれている
		image_version			= int.Parse( data["jobAvatarImageVersion"].ToString() );
	}
	public long							id;
	public long							avater_id;
	public string						name;
	public int							level;
	public int							pvp_exp;
	public string						pvp_rank;
	public int							can_pvp_cnt;	// PvP対戦回数
	public string						deck_rank;		// デッキランク
	public string						speed_rank;		// 素早さランク
	public int							image_version;	// プレイヤー情報
}


//-----------------------------------
// プレイヤー対戦 プレイヤー対戦画面ビューア
//-----------------------------------
public class NwDataPvPViewer
{
	public NwDataPvPViewer(Hashtable data)
	{
		max_battle_cost		= int.Parse( data["maxPvpBattleCost"].ToString() );
		battle_cost			= int.Parse( data["pvpBattleCost"].ToString() );
	}

	public int							max_battle_cost;
	public int							battle_cost;
}



//-----------------------------------
// プレイヤー対戦 戦闘開始
//-----------------------------------
public class NwPvPAction : NwCmdBase
{
	public NwPvPAction()
	{
	}

	/// <summary>
	/// The opponent id goes into the URL path, while the equipment set id is sent as the
	/// userEquipmentSetId parameter.
	/// </summary>
	public void execCmd( long enemyId, long equipSetId )
	{
		init ();

		setLongParam( "userEquipmentSetId", equipSetId );
		setUrlParam( enemyId.ToString() );

		_data = null;

		// 実行
		exec();
	}

	/// <summary>
	/// Resets _error to NONE on success so that a code from an earlier failure on the same instance
	/// is not reported.
	/// </summary>
	protected override void makeData()
	{
		_data = new NwDataPvPAction( _result["entry"] as Hashtable );
		_error = ErrorType.NONE;
	}

	/// <summary>
	/// can_not_battle, equipment_not_found and shortage_cost report INCONSISTENT with the matching
	/// ErrorType. Any other string gives PARSE_ERROR and leaves _error as it was.
	/// </summary>
	protected override NwCmdBase.ParseError checkError(Hashtable result)
	{
		// 整合性エラー
		NwCmdBase.ParseError	res = NwCmdBase.ParseError.INCONSISTENT;

		string errStr = result["error"].ToString();
		switch ( errStr )
		{
		// 対戦出来ない
		case "can_not_battle":
			_error = ErrorType.CAN_NOT_BATTLE;
			break;

			// 装備セットが見つからない
		case "equipment_not_found":
			_error = ErrorType.EQUIPMENT_NOT_FOUND;
			break;

			// スタミナ不足
		case "shortage_cost":
			_error = ErrorType.SHORTAGE_COST;
			break;

		default:
			res = NwCmdBase.ParseError.PARSE_ERROR;
			break;
		}

		return res;
	}

	//--------------------------------------------------

	public NwDataPvPAction getData()
	{
		return _data;
	}

	public ErrorType getError()
	{
		return _error;
	}

	//--------------------------------------------------

	public enum ErrorType
	{
		NONE,
		CAN_NOT_BATTLE,			// 対戦出来ない
		EQUIPMENT_NOT_FOUND,	// 装備セットが見つからない
		SHORTAGE_COST,			// スタミナ不足
	}

	//--------------------------------------------------

	private NwDataPvPAction _data;
	private ErrorType		_error;

}



//-----------------------------------
// プレイヤー対戦 プレイヤー対戦
//-----------------------------------
public class NwPvPData : NwCmdBase
{
	public NwPvPData()
	{
	}
	
	/// <summary>
	/// Always adds two URL parts: first the opponent id, then either "?from=" plus from_str or an
	/// empty part when from_str is null. For example, id 42 with from_str "list" gives the parts
	/// "42" and "?from=list". from_str is concatenated exactly as given.
	/// </summary>
	public void execCmd( long id , string from_str = null )
	{
		init ();

		_data = null;

		setUrlParam( id.ToString() );

		if (from_str != null) {
			setUrlParam( "?from=" + from_str );
		}else {
			setUrlParam( string.Empty );
		}

		// 実行
		exec();
	}

	protected override void makeData()
	{
		_data = new NwDataPvPData( _result["entry"] as Hashtable );
	}

	//--------------------------------------------------

	public NwDataPvPData getData()
	{
		return _data;
	}

	//--------------------------------------------------

	private NwDataPvPData _data;
}



//-----------------------------------
// プレイヤー対戦 戦闘終了
//-----------------------------------
public class NwPvPFinish : NwCmdBase
{
	public NwPvPFinish()
	{
	}

	/// <summary>
	/// Unlike NwPvPData, from_str is sent here as a string parameter, and only when it is non-null.
	/// The user id goes in the URL; the battle id and the finisher choice go in as parameters.
	/// </summary>
	public void execCmd( long userId, long battleId, bool useLastAttack , string from_str = null)
	{
		init ();

		setUrlParam( userId.ToString() );
		setLongParam( "userPvpBattleTransactionId", battleId );
		setBoolParam( "useFinisher" 	, useLastAttack );

		if (from_str != null) {
			setStrParam( "from"				, from_str );
		}

		_data = null;

		// 実行
		exec();
	}

	protected override void makeData()
	{
		_data = new NwDataFinish( _result["entry"] as Hashtable);
	}

	/// <summary>
	/// can_not_finish and finish_time_out map to their ErrorType and report INCONSISTENT; any other
	/// string gives PARSE_ERROR and leaves _error unchanged.
	/// </summary>
	protected override NwCmdBase.ParseError checkError(Hashtable result)
	{
		// 整合性エラー
		NwCmdBase.ParseError	res = NwCmdBase.ParseError.INCONSISTENT;

		string errStr = result["error"].ToString();
		switch ( errStr )
		{
			// 戦闘終了出来ない
			case "can_not_finish":
				_error = ErrorType.CAN_NOT_FINISH;
				break;
				
				// 戦闘終了出来ないタイムアウト
			case "finish_time_out":
				_error = ErrorType.FINISH_TIME_OUT;
				break;
				
			default:
				res = NwCmdBase.ParseError.PARSE_ERROR;
				break;
		}

		return res;
	}

	//--------------------------------------------------

	public NwDataFinish getData()
	{
		return _data;
	}

	public ErrorType getError()
	{
		return _error;
	}

	//--------------------------------------------------

	public enum ErrorType
	{
		NONE,
		CAN_NOT_FINISH,
		FINISH_TIME_OUT,
	}

	//--------------------------------------------------

	private NwDataFinish   _data;
	private ErrorType	   _error;
}



//-----------------------------------
// プレイヤー対戦 プレイヤー対戦一覧
//-----------------------------------
public class NwPvPList : NwCmdBase
{
	public NwPvPList()
	{
	}
	
	/// <summary>
	/// An offset of -1 means the parameter is left out, so -1 itself can never be sent. Any other
	/// value, including 0, is sent.
	/// </summary>
	public void execCmd( int count, int offset = -1 )
	{
		init ();

		setIntParam( "count", count );
		if ( offset != -1 )
		{
			setIntParam( "offset", offset );
		}

		_data = null;

		// 実行
		exec();
	}

	/// <summary>
	/// Entries become NwDataPvPListData in server order, and an empty list leaves _data null.
	/// totalResults and itemsPerPage are required and are read after the entries, so a missing key
	/// throws after _data has already been replaced.
	/// </summary>
	protected override void makeData()
	{
		_viewer		= new NwDataPvPViewer(_result["viewer"] as Hashtable);

		ArrayList entries = _result["entry"] as ArrayList;
		int count = entries.Count;
		if ( count > 0 )
		{
			_data = new NwDataPvPListData[count];
			for( int i = 0; i < count; ++i )
			{
				_data[i] = new NwDataPvPListData( entries[i] as Hashtable );
			}
		}
		else
		{
			_data = null;
		}

		total_result	= int.Parse(_result["totalResults"].ToString());
		items_per_page	= int.Parse(_result["itemsPerPage"].ToString());
	}

	//--------------------------------------------------

	public NwDataPvPListData[] getData()
	{
		return _data;
	}

	public NwDataPvPViewer getViewer()
	{
		return _viewer;
	}

	//--------------------------------------------------

	private NwDataPvPViewer  _viewer;
	/// <summary>
	/// These are public fields as well as getter results. Together, total_result and items_per_page
	/// give the paging; for example, 25 results at 10 per page span 3 pages.
	/// </summary>
	public NwDataPvPListData[]  _data;
	public int					items_per_page;
	public int					total_result;
}
