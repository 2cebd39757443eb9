/*
 * Base raid enemy record read from one server table and shared by the list and detail records that
 * derive from it. Almost every key is optional: when a key is absent, its field takes a NwConfig
 * PARAM_NONE value, a fixed enum default, false or null, depending on the field.
 */
using UnityEngine;
using System.Collections;

public class NwDataRaidEnemyBase
{
	public long id;
    public long raid_enemy_id;
	public int image_version;		// 敵の画像の版　変更したらファイル名が変わる
	public int level;
	public string  name;
	public int life_point;
	public int rest_life_point;
	public int max_life_point;
	public NwEnemyConfig.EnemyType kind;
	public NwEnemyConfig.EnemyStatus status;
	public bool receive_treasure_flag;
	public string skill_comment; 
	public string treasure_comment;
	public int combo_count;
	public int combo_expiry_second;
	/// <summary>
	/// Time fields keep the server text unparsed; only the *_second fields are turned into numbers.
	/// </summary>
	public string combo_expiry_time;
	public string encountered_time;
	public int expiry_second;
	public string expiry_time;
	public string killed_time;
	public string advice;
	public bool mine_flg;
	public bool raided_flg;
	public bool resucued_flg;
	public NwSDataAnimation animation;      // 演出
	
	public NwDataRaidEnemyBase( Hashtable data )
	{
		// raid_enemy_id copies id when raidEnemyId is absent, so id must be set first; a table
		// with id 42 and no raidEnemyId gives 42 for both.
		id = (data.ContainsKey( "id" )) ? long.Parse( data["id"].ToString() ) : NwConfig.PARAM_NONE_INT;
		raid_enemy_id = (data.ContainsKey( "raidEnemyId" )) ? long.Parse( data["raidEnemyId"].ToString() ) : id;
        // A missing imageVersion uses AssetBundleManager.DEFAULT_IMAGE_VERSION instead of a
        // PARAM_NONE value.
        image_version = (data.ContainsKey( "imageVersion" )) ? int.Parse( data["imageVersion"].ToString() ) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		level = (data.ContainsKey( "level" )) ? int.Parse( data["level"].ToString() ) : NwConfig.PARAM_NONE_INT;
		// name and maxLifePoint are read without a ContainsKey check, so both keys must be
		// present; a missing one calls ToString on null and throws.
		name = data["name"].ToString();
		life_point = (data.ContainsKey( "lifePoint" )) ? int.Parse( data["lifePoint"].ToString() ) : NwConfig.PARAM_NONE_INT;
		rest_life_point = (data.ContainsKey( "restLifePoint" )) ? int.Parse( data["restLifePoint"].ToString() ) : NwConfig.PARAM_NONE_INT;
		max_life_point = int.Parse( data["maxLifePoint"].ToString() );
		// An absent kind gives EnemyType.NONE and an absent status gives EnemyStatus.BATTLE.
		kind = (data.ContainsKey( "kind" )) ? NwEnemyConfig.getEnemyType( data["kind"].ToString() ) : NwEnemyConfig.EnemyType.NONE;
		status = (data.ContainsKey( "status" )) ? NwEnemyConfig.getEnemyStatus( data["status"].ToString() ) : NwEnemyConfig.EnemyStatus.BATTLE;				
		// bool.Parse accepts only true or false text, ignoring case, so any other value throws.
		receive_treasure_flag = (data.ContainsKey( "receiveTreasureFlag" )) ? bool.Parse( data["receiveTreasureFlag"].ToString() ) : NwConfig.PARAM_NONE_BOOL;
		skill_comment = (data.ContainsKey( "skillComment" )) ? data["skillComment"].ToString() : NwConfig.PARAM_NONE_STR;
		treasure_comment = (data.ContainsKey( "treasureComment" )) ? data["treasureComment"].ToString() : NwConfig.PARAM_NONE_STR;
		combo_count = (data.ContainsKey( "comboCount" )) ? int.Parse( data["comboCount"].ToString() ) : NwConfig.PARAM_NONE_INT;
		combo_expiry_second = (data.ContainsKey( "comboExpirySecond" )) ? int.Parse( data["comboExpirySecond"].ToString() ) : NwConfig.PARAM_NONE_INT;
		combo_expiry_time = (data.ContainsKey( "comboExpiryTime" )) ? data["comboExpiryTime"].ToString() : NwConfig.PARAM_NONE_STR;
		encountered_time = (data.ContainsKey( "encounteredTime" )) ? data["encounteredTime"].ToString() : NwConfig.PARAM_NONE_STR;
		expiry_second = (data.ContainsKey( "expirySecond" )) ? int.Parse( data["expirySecond"].ToString() ) : NwConfig.PARAM_NONE_INT;
		expiry_time = (data.ContainsKey( "expiryTime" )) ? data["expiryTime"].ToString() : NwConfig.PARAM_NONE_STR;
		killed_time = (data.ContainsKey( "killedTime" )) ? data["killedTime"].ToString() : NwConfig.PARAM_NONE_STR;
		// advice falls back to null, not PARAM_NONE_STR, and the three flags below fall back to
		// false.
		advice = (data.ContainsKey( "advice" )) ? data["advice"].ToString() : null;
		mine_flg = ( data.ContainsKey( "mineFlag" ) ) ? bool.Parse( data["mineFlag"].ToString() ) : false;
		raided_flg = ( data.ContainsKey( "raidedFlag" ) ) ? bool.Parse( data["raidedFlag"].ToString() ) : false;
		resucued_flg = ( data.ContainsKey( "rescuedFlag" ) ) ? bool.Parse( data["rescuedFlag"].ToString() ) : false;
        // animation is parsed from its nested table only when the key exists; otherwise it stays
        // null.
        animation = ( data.ContainsKey( "animation" ) ) ? new NwSDataAnimation( data["animation"] as Hashtable ) : null;
	}	
}
