/*
 * Holds a raid's full battle script: the per-turn log entries in server order plus the preparation
 * block. It derives the player's highest single-turn damage from those logs. Both "logs" and
 * "preparations" are read without key checks.
 */
using System.Collections;

//RAIDスクリプトデータ情報
public class NwSDataRaidScript 
{
    public NwSDataRaidScriptLog[] logs;	//ログデータ
    public NwSDataRaidPreparation preparation;	//RAID予備データ

    public NwSDataRaidScript( Hashtable data )
    {
        ArrayList arr = data["logs"] as ArrayList;
        int scLength = arr.Count;
        this.logs = new NwSDataRaidScriptLog[scLength];
        for (int i = 0; i < scLength; ++i)
        {
            this.logs[i] = new NwSDataRaidScriptLog(arr[i] as Hashtable);
        }

        this.preparation = new NwSDataRaidPreparation( data["preparations"] as Hashtable );
    }

    /// <summary>
    /// 最大ターンダメージ情報
    /// </summary>
    /// <returns>ターンダメージ</returns>
    public int GetMaxTurnDamage()
    {
        int max_turn_damage = 0;
        // The running maximum starts at 0, and turns with no user entry are skipped. With user
        // damages 120, (none), 340 the result is 340. With no logs, or with no damage above 0, the
        // result is 0.
        if( this.logs != null && this.logs.Length >= 1 ) {
            foreach( NwSDataRaidScriptLog log in this.logs ) {
                if( log.user != null ) {
                    if( log.user.damage > max_turn_damage ) {
                        max_turn_damage = log.user.damage;
                    }
                }
            }
        }
        return max_turn_damage;
    }

}
