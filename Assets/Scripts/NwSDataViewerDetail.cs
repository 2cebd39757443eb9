/*
 * Parses the player's current status block: stamina, battle cost, experience, gold, and the fever
 * and rescue timers. Every key is optional, and each missing number becomes
 * NwConfig.PARAM_NONE_INT. Like NwSDataViewer, it also writes UserData.local_push_wait_time and
 * UserData.interval_time, so constructing it changes shared state.
 */
using System.Collections;

//ユーザー詳細データ情報
public class NwSDataViewerDetail
{
    public int stamina;
    public int max_stamina;
    public int battle_cost;
    public int max_battle_cost;
    public int remaining_exp;
    public int exp_percentage;
    public long gold;
    public int fever_expiry_second;
    public int nextRescueSecond;

    public NwSDataViewerDetail( Hashtable data )
    {
        this.stamina = ( data.ContainsKey( "stamina" ) ) ? int.Parse( data[ "stamina" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        this.max_stamina = ( data.ContainsKey( "maxStamina" ) ) ? int.Parse( data[ "maxStamina" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        this.battle_cost = ( data.ContainsKey( "battleCost" ) ) ? int.Parse( data[ "battleCost" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        this.max_battle_cost = ( data.ContainsKey( "maxBattleCost" ) ) ? int.Parse( data[ "maxBattleCost" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        this.remaining_exp = ( data.ContainsKey( "remainingExp" ) ) ? int.Parse( data[ "remainingExp" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        this.exp_percentage = ( data.ContainsKey( "expPercentage" ) ) ? int.Parse( data[ "expPercentage" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        // gold is parsed as a long here, while NwSDataViewer and NwSDataUserDetail keep gold as an
        // int; the int fallback widens implicitly.
        this.gold = ( data.ContainsKey( "gold" ) ) ? long.Parse( data[ "gold" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        this.fever_expiry_second = ( data.ContainsKey( "feverExpirySecond" ) ) ? int.Parse( data[ "feverExpirySecond" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        this.nextRescueSecond = ( data.ContainsKey( "nextRescueSecond" ) ) ? int.Parse( data[ "nextRescueSecond" ].ToString() ) : NwConfig.PARAM_NONE_INT;
        // A missing atLeastSecondToMaxStamina stores 0. The timestamp is refreshed with local
        // DateTime.Now on every construction, replacing whatever NwSDataViewer last wrote to
        // either value.
        UserData.local_push_wait_time = ( data.ContainsKey( "atLeastSecondToMaxStamina" ) )
                ? int.Parse( data[ "atLeastSecondToMaxStamina" ].ToString() )
                : 0;
        UserData.interval_time = System.DateTime.Now;
    }

}
