/*
 * Parses one side's action within a turn: direct and poison damage, three bad-status lists
 * converted through NwSkillConfig.getBufStatus, and up to two weapon actions. After every field is
 * read, setStun derives stun_flg from the weapon kinds, so that call has to stay last in the
 * constructor.
 */
using System.Collections;

//RAIDスクリプトログデータ情報
public class NwSDataRaidScriptLogContent
{
    public int damage;//ダメージ量
    public int poison_damage;//毒ダメージ量
    public NwSkillConfig.BufStatusKind[] protect_bad_status;//状態異常ガード情報
    public NwSkillConfig.BufStatusKind[] recovery_bad_status;//状態異常回復情報
    public NwSkillConfig.BufStatusKind[] remove_def_status;//状態異常ガード解除情報
    public NwSDataRaidScriptLogWeapon first;//先行武器データ
    public NwSDataRaidScriptLogWeapon second;//後攻武器データ
    public bool stun_flg;//ひるみフラグ

    public NwSDataRaidScriptLogContent( Hashtable data )
    {
        // Missing damage values become NwConfig.PARAM_NONE_INT rather than 0, so readers compare
        // against that constant to detect absence.
        this.damage = ( data.ContainsKey( "damage" ) ) ? int.Parse( data["damage"].ToString() ) : NwConfig.PARAM_NONE_INT;
        this.poison_damage = ( data.ContainsKey( "poisonDamage" ) ) ? int.Parse( data["poisonDamage"].ToString() ) : NwConfig.PARAM_NONE_INT;
        this.protect_bad_status = ( data.ContainsKey( "protectedBadStatus" ) )
            ? this.setBadStatus( data["protectedBadStatus"] as ArrayList )
            : null;
        this.recovery_bad_status = ( data.ContainsKey( "autoRecoveredBadStatus" ) )
            ? this.setBadStatus( data["autoRecoveredBadStatus"] as ArrayList )
            : null;
        this.remove_def_status = ( data.ContainsKey( "autoRemovedProtectBadStatus" ) )
            ? this.setBadStatus( data["autoRemovedProtectBadStatus"] as ArrayList )
            : null;
        // When "weapons" is absent, first and second keep their default null. Inside it, each slot
        // is read on its own, so second can be set while first is null.
        if( data.ContainsKey( "weapons" ) )	//スクリプトログ:プレイヤーの武器情報、無い場合がある
        {
            Hashtable weaponAction = data["weapons"] as Hashtable;
            this.first = ( weaponAction.ContainsKey( "first" ) )
                ? new NwSDataRaidScriptLogWeapon( weaponAction["first"] as Hashtable )
                : null;
            this.second = ( weaponAction.ContainsKey( "second" ) )
                ? new NwSDataRaidScriptLogWeapon( weaponAction["second"] as Hashtable )
                : null;
        }
        // Must follow the weapon parsing above, because setStun only looks at first and second.
        this.setStun();
    }

    /// <summary>
    /// 状態異常の配列情報
    /// nullが入っていることがあるので注意
    /// </summary>
    /// <param name="data">状態異常</param>
    /// <returns>状態異常の配列情報</returns>
    NwSkillConfig.BufStatusKind[] setBadStatus( ArrayList data )
    {
        // Maps each element's string through getBufStatus in list order. An empty list gives a
        // zero-length array.
        int count = data.Count;
        NwSkillConfig.BufStatusKind[] bad_status = new NwSkillConfig.BufStatusKind[count];
        for( int i = 0; i < count; i++ ) {
            bad_status[i] = NwSkillConfig.getBufStatus( data[i].ToString() );
        }
        return bad_status;
    }

    /// <summary>
    /// ひるみフラグをみて判定
    /// </summary>
    void setStun()
    {
        // stun_flg becomes true if either weapon's kind is STUN. Nothing here sets it back to
        // false, so it stays false only when neither weapon exists or neither is STUN.
        if( this.first != null )
        {
            if( this.first.kind == NwWeaponConfig.DamageKind.STUN ) {
                this.stun_flg = true;
            }
        }
        if( this.second != null )
        {
            if( this.second.kind == NwWeaponConfig.DamageKind.STUN ) {
                this.stun_flg = true;
            }
        }
    }

}//RAIDスクリプトログデータ情報
