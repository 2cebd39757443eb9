/*
 * Parses the pre-raid setup block: optional friend data, which side attacks first, and the job
 * skill lists of the player and the opponent. Every key is optional. A missing key leaves its
 * field null, except the first attacker, which defaults to the player.
 */
using System.Collections;

//RAID予備データ情報
public class NwSDataRaidPreparation
{
    public NwSDataLogFriend friend;// フレンド情報
    public bool is_player_first;// 先行
    public NwSDataLogSkill[] user_job_skills;	// 自分のジョブスキル、ない場合はnull
    public NwSDataLogSkill[] other_job_skills; // 相手のジョブスキル、ない場合はnull

    public NwSDataRaidPreparation( Hashtable data )
    {
        this.friend = ( data.ContainsKey( "friend" ) )
            ? this.friend = new NwSDataLogFriend( data["friend"] as Hashtable )
            : null;
        // With no firstAttacker key the player goes first. When the key is present, only the exact
        // string "user" gives true, so any other value, "User" included, gives false.
        this.is_player_first = ( data.ContainsKey( "firstAttacker" ) )
            ? this.setFirstAttack( data["firstAttacker"].ToString() )
            : true;
        this.user_job_skills = ( data.ContainsKey( "userJobSkills" ) )
            ? this.setJobSkill( data["userJobSkills"] as ArrayList )
            : null;
        this.other_job_skills = ( data.ContainsKey( "otherJobSkills" ) )
            ? this.setJobSkill( data["otherJobSkills"] as ArrayList )
            : null;
    }

    /// <summary>
    /// プレイヤーが先行かどうか
    /// </summary>
    /// <param name="str">先行者</param>
    /// <returns>先行</returns>
    bool setFirstAttack( string str )
    {
        return ( str == "user" );
    }

    /// <summary>
    /// ジョブスキルの配列情報
    /// </summary>
    /// <param name="data">スキル情報</param>
    /// <returns>ログスキルデータ</returns>
    NwSDataLogSkill[] setJobSkill( ArrayList data )
    {
        // Builds one NwSDataLogSkill per list element, in list order. An empty list gives a
        // zero-length array, which is distinct from the null stored when the key is absent.
        int count = data.Count;
        NwSDataLogSkill[] skill = new NwSDataLogSkill[count];
        for( int i = 0; i < count; i++ ) {
            skill[i] = new NwSDataLogSkill( data[i] as Hashtable );
        }
        return skill;
    }

}//RAID予備データ情報
