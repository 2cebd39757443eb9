/*
 * Parses user profiles. NwSDataUser requires id, nickname and jobAvatarId and gives every other
 * field a fallback; it builds NwSDataMasterUserDetail from an optional detail block that holds the
 * profile message. NwSDataUserDetail is a separate parser for a flat block of player stats. Every
 * key in it is optional, and each missing number becomes NwConfig.PARAM_NONE_INT.
 */
using System.Collections;

//ユーザーデータ情報
public class NwSDataUser
{
	public long id;
	public string nickname;
	public long job_avatar_id;
	public int image_version;
	public int avatar_image_version;
	public int level;	// レベル
	public int composition_level;	// CLv
	public int default_user_equipment_deck_id;	// メインデッキ
	public string award;	// バッチ
	public int max_damage;
	public NwSDataMasterUserDetail detail;	// 説明文：プロフィールダイアログで表示

	public NwSDataUser( Hashtable data )
	{
		this.id = long.Parse( data["id"].ToString() );
		this.nickname = data["nickname"].ToString();
		this.job_avatar_id = long.Parse( data["jobAvatarId"].ToString() );
		this.level = ( data.ContainsKey( "level" ) ) 
			? int.Parse( data["level"].ToString() )
			: NwConfig.PARAM_NONE_INT;
		// Each of the two image versions falls back on its own, so one can be parsed from the data
		// while the other takes AssetBundleManager.DEFAULT_IMAGE_VERSION.
		this.image_version = ( data.ContainsKey( "imageVersion" ) ) 
			? int.Parse( data["imageVersion"].ToString() )
			: AssetBundleManager.DEFAULT_IMAGE_VERSION;		// 画像は、ユーザーイメージ
		this.avatar_image_version = ( data.ContainsKey( "jobAvatarImageVersion" ) ) 
			? int.Parse( data["jobAvatarImageVersion"].ToString() )
			: AssetBundleManager.DEFAULT_IMAGE_VERSION;	// 画像は、ジョブアバター
		this.composition_level = ( data.ContainsKey( "compositionLevel" ) ) 
			? int.Parse( data["compositionLevel"].ToString() )
			: NwConfig.PARAM_NONE_INT;
		// Read from defaultUserEquipmentSetId and stored as an int, unlike the long ids above, so
		// a value beyond int range makes int.Parse throw OverflowException.
		this.default_user_equipment_deck_id = ( data.ContainsKey( "defaultUserEquipmentSetId" ) ) 
			? int.Parse( data["defaultUserEquipmentSetId"].ToString() )
			: NwConfig.PARAM_NONE_INT;
		// A missing award becomes string.Empty and a missing maxDamage becomes 0, rather than
		// PARAM_NONE_INT as for level and compositionLevel, so their absence reads the same as a
		// real empty or zero value.
		this.award = ( data.ContainsKey( "award" ) ) 
			? data["award"].ToString()
			: string.Empty;
		this.max_damage = ( data.ContainsKey( "maxDamage" ) ) 
			? int.Parse( data["maxDamage"].ToString() )
			: 0;
		// Null when absent. When the block is present, NwSDataMasterUserDetail requires its
		// message key.
		this.detail = ( data.ContainsKey( "detail" ) ) 
			? new NwSDataMasterUserDetail( data["detail"] as Hashtable )
			: null;
	}
}

// ユーザー詳細
public class NwSDataMasterUserDetail 
{
	public string message;	// 自己紹介文

	public NwSDataMasterUserDetail( Hashtable data )
	{
		// No fallback here, so a detail block without "message" throws NullReferenceException on
		// ToString.
		this.message = data["message"].ToString();
	}
}


//ユーザー詳細データ情報
public class NwSDataUserDetail
{
    public string message; // プロフィールで表示するメッセージ
    public int battle_cost;
	public int max_battle_cost;
	public int max_equipment_cost;
	public int stamina;
	public int max_stamina;	
	public int exp;	
	public int remaining_exp;
	public int exp_percentage;
	public int composition_exp;
	public int gold;
	public int fever_expiry_second;

	public NwSDataUserDetail( Hashtable data )
	{
		// Falls back to NwConfig.PARAM_NONE_STR, unlike NwSDataMasterUserDetail, which requires
		// the message.
		this.message = ( data.ContainsKey( "message" ) ) ? data[ "message" ].ToString() : NwConfig.PARAM_NONE_STR;
		this.battle_cost = ( data.ContainsKey( "battleCost" ) ) 
			? int.Parse( data[ "battleCost" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.max_battle_cost = ( data.ContainsKey( "maxBattleCost" ) ) 
			? int.Parse( data[ "maxBattleCost" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.max_equipment_cost = ( data.ContainsKey( "maxEquipmentCost" ) ) 
			? int.Parse( data[ "maxEquipmentCost" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.stamina = ( data.ContainsKey( "stamina" ) ) 
			? int.Parse( data[ "stamina" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.max_stamina = ( data.ContainsKey( "maxStamina" ) ) 
			? int.Parse( data[ "maxStamina" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.exp = ( data.ContainsKey( "exp" ) ) 
			? int.Parse( data[ "exp" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.remaining_exp = ( data.ContainsKey( "remainingExp" ) ) 
			? int.Parse( data[ "remainingExp" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.exp_percentage = ( data.ContainsKey( "expPercentage" ) ) 
			? int.Parse( data[ "expPercentage" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.composition_exp = ( data.ContainsKey( "compositionExp" ) ) 
			? int.Parse( data[ "compositionExp" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.gold = ( data.ContainsKey( "gold" ) ) 
			? int.Parse( data[ "gold" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		// Missing feverExpirySecond becomes PARAM_NONE_INT like the other stats; an existing value
		// must fit in int.
		this.fever_expiry_second = ( data.ContainsKey( "feverExpirySecond" ) ) 
			? int.Parse( data[ "feverExpirySecond" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
    }

}
