/*
 * Parses quest responses into typed objects: the result of one quest step, a boss battle start,
 * boss details and the full quest data. Each constructor takes one Hashtable and fills public
 * fields with Parse calls. Keys read without a ContainsKey check are required and throw if
 * missing, while checked keys fall back to null, an NwConfig.PARAM_NONE_* constant or another
 * default. Lists go through set*Data helpers, which copy an ArrayList into an array in server
 * order and store null when the list is empty.
 */
using System.Collections;

//-----------------------------------
// クエスト 進む
//-----------------------------------
public class NwDataQuestAction
{
	/// <summary>
	/// die, step, maxStep, exp and gold are required. The optional event and levelUp sections are
	/// handled by the two helpers, which run after the base fields are set.
	/// </summary>
	public NwDataQuestAction(Hashtable data)
	{
		die			= int.Parse(data["die"].ToString());
		step		= int.Parse(data["step"].ToString());
		max_step	= int.Parse(data["maxStep"].ToString());
		exp			= int.Parse(data["exp"].ToString());
		gold		= int.Parse(data["gold"].ToString());
		setEventData( data );
		setLevelupData( data );
	}

	/// <summary>
	/// イベントのデータ設定
	/// </summary>
	public void setEventData( Hashtable data )
	{
		// With an event, kind comes from NwQuestConfig.getEventKind and the event's value table
		// must be present. Without one, kind is NONE and values is not assigned, so on a freshly
		// built object it stays null.
		if (data.ContainsKey("event"))
		{
			Hashtable eventData = data["event"] as Hashtable;
			kind		= NwQuestConfig.getEventKind( eventData["kind"].ToString() );
			values		= new NwSDataQuestValue(eventData["value"] as Hashtable);
		}else
		{
			kind		= NwQuestConfig.EventKind.NONE;
		}
	}

	/// <summary>
	/// レベルアップのデータ設定
	/// </summary>
	public void setLevelupData( Hashtable data )
	{
		// before and after are either both built from levelUp or both null, so a null check on
		// either one tells whether the section was sent.
		if (data.ContainsKey("levelUp")) {
			Hashtable levelup	= data["levelUp"] as Hashtable;
			levelup_before		= new NwSDataQuestLevelUp(levelup["before"] as Hashtable);
			levelup_after		= new NwSDataQuestLevelUp(levelup["after"] as Hashtable);
		} else {
			levelup_before		= null;
			levelup_after		= null;
		}
	}

	public int							die;
	public int							step;
	public int							max_step;
	public NwQuestConfig.EventKind		kind;
	public NwSDataQuestValue			values;
	public int							exp;
	public int							gold;
	public NwSDataQuestLevelUp			levelup_before;
	public NwSDataQuestLevelUp			levelup_after;
}



//-----------------------------------
// クエスト ボス戦 戦闘開始データ
//-----------------------------------
public class NwDataQuestBossAction
{
	/// <summary>
	/// Unlike the PvP start data, the id here is parsed directly as long, and the opponent is an
	/// NwSDataBossEnemy read from the "enemy" key.
	/// </summary>
	public NwDataQuestBossAction(Hashtable data)
	{
		battle_id		= long.Parse(data["id"].ToString());
		status			= NwEnemyConfig.getBattlResult( data["status"].ToString() );
		user			= new NwSDataRaidActionUser(data["user"] as Hashtable);
		enemy			= new NwSDataBossEnemy(data["enemy"] as Hashtable);
		script			= new NwSDataRaidScript(data["scripts"] as Hashtable);
	}

	public long							battle_id;
	public NwEnemyConfig.BattleResult	status;
	public NwSDataRaidActionUser		user;
	public NwSDataBossEnemy				enemy;
	public NwSDataRaidScript			script;
}



//-----------------------------------
// クエスト ボス戦 ボスデータ
//-----------------------------------
public class NwDataQuestBossData
{
	public NwDataQuestBossData(Hashtable data)
	{
		// Only questId, maxLifePoint and name are required. Missing numeric keys default to
		// NwConfig.PARAM_NONE_INT (id included, widened to long), and imageVersion defaults to
		// AssetBundleManager.DEFAULT_IMAGE_VERSION, so callers compare against these constants to
		// detect absent values.
		id					= data.ContainsKey("id")				? long.Parse(data["id"].ToString())								: NwConfig.PARAM_NONE_INT;
		quest_id			= long.Parse(data["questId"].ToString());
		max_life_point		= int.Parse(data["maxLifePoint"].ToString());
		rest_life_point		= data.ContainsKey("restLifePoint")		? int.Parse(data["restLifePoint"].ToString())					: NwConfig.PARAM_NONE_INT;
		life_point			= data.ContainsKey("lifePoint")			? int.Parse(data["lifePoint"].ToString())						: NwConfig.PARAM_NONE_INT;
		level				= data.ContainsKey("level")				? int.Parse(data["level"].ToString())							: NwConfig.PARAM_NONE_INT;
		name				= data["name"].ToString()	;
		skill_comment		= data.ContainsKey("skillComment")		? data["skillComment"].ToString()								: NwConfig.PARAM_NONE_STR;
		image_version		= data.ContainsKey("imageVersion")		? int.Parse(data["imageVersion"].ToString())					: AssetBundleManager.DEFAULT_IMAGE_VERSION;
		animation			= data.ContainsKey("animation")			? new NwSDataAnimation(data["animation"] as Hashtable)			: null;
		back_ground			= data.ContainsKey("backGround")		? new NwSDataQuestBackGround(data["backGround"] as Hashtable)	: null;
		user				= data.ContainsKey("user")				? new NwSDataQuestBossDataUser(data["user"] as Hashtable)		: null;

		// 武器取得
		if (data.ContainsKey("weapons"))
		{
			setWeaponData(data["weapons"] as ArrayList);
		}else
		{
			weapons	= null;
		}
	}

	/// <summary>
	/// An absent weapons key and an empty list both end with weapons null. For example, three
	/// entries give an array of length 3 in server order.
	/// </summary>
	public void setWeaponData(ArrayList data)
	{
		int weaponCount = data.Count;
		
		if (weaponCount > 0) {
			weapons = new NwSDataRaidEnemyWeapon[weaponCount];
			for (int i = 0; i < weaponCount; ++i) {
				weapons[i] = new NwSDataRaidEnemyWeapon( data[i] as Hashtable );
			}
		}else {
			weapons	= null;
		}
	}

	// 他、詳細にするとデータが入らないのでボス情報はボス再開の時のみ取ることになっている
	public long							id;
	public long							quest_id;
	public int							max_life_point;
	public int							rest_life_point;
	public int							life_point;
	public int							level;
	public string						name;
	public string						skill_comment;
	public int							image_version;
	public NwSDataAnimation				animation;
	public NwSDataQuestBossDataUser		user;
	public NwSDataRaidEnemyWeapon[]		weapons;
	public NwSDataQuestBackGround		back_ground;
}



//-----------------------------------
// クエスト データ
//-----------------------------------
public class NwDataQuestData
{
	/// <summary>
	/// All keys are required except lastPlayedTime, which falls back to NwConfig.PARAM_NONE_STR,
	/// and stampCompletedCount, which falls back to NwConfig.PARAM_NONE_INT. Each of the six lists
	/// is cast to ArrayList and must be present, or its helper's Count call throws. An empty list
	/// becomes a null field.
	/// </summary>
	public NwDataQuestData(Hashtable result)
	{
		id						= long.Parse(result["id"].ToString());
		sub_area_id				= long.Parse(result["subAreaId"].ToString());
		area_id					= long.Parse(result["areaId"].ToString());
		continent_id			= long.Parse(result["continentId"].ToString());
		name					= result["name"].ToString();
		priority				= int.Parse(result["priority"].ToString());
		now_step				= int.Parse(result["nowStep"].ToString());
		total_step				= int.Parse(result["totalStep"].ToString());
		quest_enemy_emerged_flag= bool.Parse(result["questEnemyEmergedFlag"].ToString());
		completed_count			= int.Parse(result["completedCount"].ToString());
		stamina_cost			= int.Parse(result["staminaCost"].ToString());
		exp						= int.Parse(result["exp"].ToString());
		min_gold				= int.Parse(result["minGold"].ToString());
		max_gold				= int.Parse(result["maxGold"].ToString());
		last_played_time		= result.ContainsKey("lastPlayedTime") ? result["lastPlayedTime"].ToString() : NwConfig.PARAM_NONE_STR;
		map_seed				= int.Parse(result["mapSeed"].ToString());
		stamp_completed_count	= result.ContainsKey("stampCompletedCount") ? int.Parse(result["stampCompletedCount"].ToString()) : NwConfig.PARAM_NONE_INT;
		back_ground				= new NwSDataQuestBackGround(result["backGround"] as Hashtable);
		setDiceData(result["dice"] as ArrayList);
		setWeaponData(result["weapons"] as ArrayList);
		setEnemyData(result["raidEnemies"] as ArrayList);
		setTreasureData(result["treasureItems"] as ArrayList);
		setStepData(result["steps"] as ArrayList);
		setStampMaterialData(result["stampMaterials"] as ArrayList);
	}

	/// <summary>
	/// Each entry goes through ToString and then int.Parse, so values sent as numbers or as numeric
	/// strings both parse. For example, [1, 6] gives dice {1, 6}.
	/// </summary>
	public void setDiceData(ArrayList data)
	{
		int count = data.Count;
		if (count > 0) {
			dice = new int[count];
			for(int i = 0; i < count; ++i) {
				dice[i] = int.Parse(data[i].ToString());
			}
		} else {
			dice = null;
		}
	}

	public void setWeaponData(ArrayList data)
	{
		int count = data.Count;
		if (count > 0) {
			weapons = new NwSDataQuestWeapon[count];
			for(int i = 0; i < count; ++i) {
				weapons[i] = new NwSDataQuestWeapon( data[i] as Hashtable );
			}
		} else {
			weapons = null;
		}
	}

	public void setEnemyData(ArrayList data)
	{
		int count = data.Count;
		if (count > 0) {
			raid_enemies = new NwSDataViewerRaidEnemy[count];
			for(int i = 0; i < count; ++i) {
				raid_enemies[i] = new NwSDataViewerRaidEnemy( data[i] as Hashtable );
			}
		} else {
			raid_enemies = null;
		}
	}

	public void setTreasureData(ArrayList data)
	{
		int count = data.Count;
		if (count > 0) {
			treasure_items = new NwSDataTreasureItem[count];
			for(int i = 0; i < count; ++i) {
				treasure_items[i] = new NwSDataTreasureItem( data[i] as Hashtable );
			}
		} else {
			treasure_items = null;
		}
	}

	/// <summary>
	/// Keeps the steps in server order, under the same null-on-empty rule as the other helpers.
	/// </summary>
	public void setStepData(ArrayList data)
	{
		int count = data.Count;
		if (count > 0) {
			steps = new NwSDataQuestStep[count];
			for(int i = 0; i < count; ++i) {
				steps[i] = new NwSDataQuestStep( data[i] as Hashtable );
			}
		} else {
			steps = null;
		}
	}

	/// <summary>
	/// Unlike the other helpers, this one is private, so stamp materials can only be set from the
	/// constructor.
	/// </summary>
	private void setStampMaterialData(ArrayList data)
	{
		int count = data.Count;
		if (count > 0) {
			stamp_materials = new NwSDataStampMaterial[count];
			for(int i = 0; i < count; ++i) {
				stamp_materials[i] = new NwSDataStampMaterial( data[i] as Hashtable );
			}
		}else {
			stamp_materials = null;
		}
	}

	public long							id;
	public long							sub_area_id;
	public long							area_id				;
	public long							continent_id		;
	public string						name				;
	public int							priority			;
	public int							now_step			;
	public int							total_step			;
	public bool							quest_enemy_emerged_flag;
	public int							completed_count		;	// クリア回数
	public int							stamina_cost		;
	public int							exp					;
	public int							min_gold			;
	public int							max_gold			;
	public string						last_played_time	;
	public int							map_seed			;
	public int							stamp_completed_count;

	public int[]						dice;
	public NwSDataQuestBackGround		back_ground;
	public NwSDataQuestWeapon[]			weapons;
	public NwSDataViewerRaidEnemy[]		raid_enemies;
	public NwSDataTreasureItem[]		treasure_items;
	public NwSDataQuestStep[]			steps;
	public NwSDataStampMaterial[]		stamp_materials;		// スタンプミッション
	public NwSDataNotice[]				notices;				// 特別クエスト
}
