/*
 * Parses one user from a user search result: level, invitation flag, highest damage, award string
 * and an optional guild.
 */
using System.Collections;

//ユーザーデータ情報
public class NwSDataSearchUser
{
	public long id;
	public long alias_id;
	public string nickname;
	public long job_avatar_id;
	public int image_version;
	public int level;	// レベル
	public bool invitation_flag;	// 招待ボタン表示
	public int max_damage;	// 最大ダメージ
	public string award;	// バッチ
	public NwSDataUserGuild guild;	// 所属ギルド、ない場合はnull

	public NwSDataSearchUser( Hashtable data )
	{
		this.id = long.Parse( data["id"].ToString() );
		this.alias_id = long.Parse( data["aliasId"].ToString() );
		this.nickname = data["nickname"].ToString();
		this.job_avatar_id = long.Parse( data["jobAvatarId"].ToString() );
		// Read from jobAvatarImageVersion, so this is the job avatar's image version. It falls
		// back to AssetBundleManager.DEFAULT_IMAGE_VERSION.
		this.image_version = ( data.ContainsKey( "jobAvatarImageVersion" ) ) 
			? int.Parse( data["jobAvatarImageVersion"].ToString() )
			: AssetBundleManager.DEFAULT_IMAGE_VERSION;
		this.level = int.Parse( data["level"].ToString() );
		// bool.Parse accepts only "true" or "false" in any letter case, so a value such as 1 or 0
		// throws.
		this.invitation_flag = bool.Parse( data["invitationFlag"].ToString() );
		this.max_damage = int.Parse( data["maxDamage"].ToString() );
		this.award = data["award"].ToString();
		this.guild = ( data.ContainsKey( "guild" ) ) 
			? new NwSDataUserGuild( data["guild"] as Hashtable )
			: null;
	}

}
