/*
 * Parses one row of a raid enemy's log, covering the user's id, avatar, nickname, level, rank,
 * damage and battle count.
 */
using UnityEngine;
using System.Collections;

public class NwDataRaidEnemyLog
{
	public long user_id;
	public long job_avatar_id;
	public string nickname;
	public int level;
	public int rank;
	public int damage_point;
	public int battle_count;
    public int job_avatar_image_version;
	
	public NwDataRaidEnemyLog( Hashtable result )
	{
		user_id = long.Parse( result["userId"].ToString() );
		job_avatar_id = long.Parse( result["jobAvatarId"].ToString() );
		nickname = result["nickname"].ToString();
		level = int.Parse( result["level"].ToString() );
		rank = int.Parse( result["rank"].ToString() );
		damage_point = int.Parse( result["damagePoint"].ToString() );
		battle_count = int.Parse( result["battleCount"].ToString() );
        // Every key above is required and parsed directly; only the avatar image version is
        // optional and, when absent, takes AssetBundleManager.DEFAULT_IMAGE_VERSION.
        job_avatar_image_version = ( result.ContainsKey( "jobAvatarImageVersion" ) ) ? int.Parse( result["jobAvatarImageVersion"].ToString() ) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
	}
}
