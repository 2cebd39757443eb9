/*
 * Parses one turn of the raid script: the required turn number, the player's action under "user"
 * and the opponent's under "other", each null when its key is absent.
 */
using System.Collections;

//RAIDスクリプトログデータ情報
public class NwSDataRaidScriptLog
{
    public int turn;//ターン数
    public NwSDataRaidScriptLogContent user;//プレイヤー情報
    public NwSDataRaidScriptLogContent enemy;//モンスター情報

    public NwSDataRaidScriptLog( Hashtable data )
    {
        this.turn = int.Parse( data["turn"].ToString() );
        this.user = ( data.ContainsKey( "user" ) )
            ? new NwSDataRaidScriptLogContent( data["user"] as Hashtable )
            : null;
        this.enemy = ( data.ContainsKey( "other" ) )
            ? new NwSDataRaidScriptLogContent( data["other"] as Hashtable )
            : null;
    }

}//RAIDスクリプトログデータ情報
