/*
 * Parses the current player's viewer data and, as a side effect, writes shared static state in
 * UserData. The remaining greet count is written on every construction; the stamina wait time and
 * its timestamp are written only when a detail block exists.
 */
using System.Collections;

//Viewerデータ情報
public class NwSDataViewer
{
    public long id;
    public int composition_level;	// CLv
    public int gold;	// ゴールド
    public int coin;	// コイン
    public int rest_greet_count;	// 残りフレンド申請件数

    public int additional_bonus_item_count;
    public int additional_bonus_occur_max_count;

    public NwSDataViewer( Hashtable result )
    {
        this.id = ( result.ContainsKey( "id" ) ) ? long.Parse( result[ "id" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        // Written to the static UserData, not to this instance, so this object's rest_greet_count
        // field keeps its default value.
        UserData.rest_greet_count = ( result.ContainsKey( "restGreetCount" ) )
            ? int.Parse( result[ "restGreetCount" ].ToString() )
            : NwConfig.PARAM_NONE_INT;
        if( result.ContainsKey( "detail" ) )
        {
            Hashtable detail = result[ "detail" ] as Hashtable;
            this.gold = ( detail.ContainsKey( "gold" ) ) ? int.Parse( detail[ "gold" ].ToString() ) : NwConfig.PARAM_NONE_INT;
            this.coin = ( detail.ContainsKey( "coin" ) ) ? int.Parse( detail[ "coin" ].ToString() ) : NwConfig.PARAM_NONE_INT;

            // A missing atLeastSecondToMaxStamina stores 0. The next line stamps interval_time
            // with local DateTime.Now, so both values are updated together each time a detail
            // block is parsed.
            UserData.local_push_wait_time = ( detail.ContainsKey( "atLeastSecondToMaxStamina" ) )
                ? int.Parse( detail[ "atLeastSecondToMaxStamina" ].ToString() )
                : 0;
            UserData.interval_time = System.DateTime.Now;
        }
    }

}
