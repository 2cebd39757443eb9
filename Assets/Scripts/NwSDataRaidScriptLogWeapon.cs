/*
 * Parses one weapon action from a raid log turn. Only priority and equipmentArea are required.
 * Every other key falls back to a neutral value: NONE kinds, COMMON attack, PARAM_NONE_INT damage,
 * 0 finisher percentage, and a null skill and status list. NwSDataRaidScriptLogContent checks the
 * kind read here to set its stun flag.
 */
using System.Collections;

// Raid武器データ
public class NwSDataRaidScriptLogWeapon {
	public int priority;      // 優先度
	public NwWeaponConfig.WeaponEquipmentArea equipment_area; // 装備箇所
	public NwWeaponConfig.DamageKind kind;       // 種類
	public int damage;          // ダメージ
	public NwSkillConfig.ElementDmgKind element_dmg_kind;  // 属性ダメージ
	public NwWeaponConfig.AttackKind attack_kind;   // 攻撃種類
	public NwSDataLogSkill skill;      // スキル
	public float add_percent;     // 追加フィニッシャー率
	public NwSkillConfig.BufStatusKind[] add_bad_status; // 武器状態異常付加

	public NwSDataRaidScriptLogWeapon( Hashtable data ) {
		this.priority = int.Parse( data[ "priority" ].ToString() );
		this.equipment_area = NwWeaponConfig.getWeaponEquipmentArea( data[ "equipmentArea" ].ToString() );
		this.kind = ( data.ContainsKey( "kind" ) ) 
			? NwWeaponConfig.getDamageKind( data[ "kind" ].ToString() )
			: NwWeaponConfig.DamageKind.NONE;
		this.damage = ( data.ContainsKey( "damage" ) ) 
			? int.Parse( data[ "damage" ].ToString() )
			: NwConfig.PARAM_NONE_INT;
		this.element_dmg_kind = ( data.ContainsKey( "badStatusDamageUpBonus" ) )
			? NwSkillConfig.getElementDmgKind( data["badStatusDamageUpBonus"].ToString() )
			: NwSkillConfig.ElementDmgKind.NONE;
		this.attack_kind = ( data.ContainsKey( "attackKind" ) )
			? NwWeaponConfig.getAttackKind( data["attackKind"].ToString() )
			: NwWeaponConfig.AttackKind.COMMON;
		this.skill = ( data.ContainsKey( "skill" ) )
			? new NwSDataLogSkill( data["skill"] as Hashtable )
			: null;
        // float.Parse reads the text with the current culture's number format. An absent key gives
        // 0, so a missing bonus and an explicit 0 look the same.
        this.add_percent = (data.ContainsKey("addedFinisherPercentage")) ? float.Parse(data["addedFinisherPercentage"].ToString()) : 0;
		this.add_bad_status = ( data.ContainsKey( "addedBadStatus" ) )
			? this.setBadStatus( data["addedBadStatus"] as ArrayList )
			: null;
	}
	
	/// <summary>
	/// 状態異常配列情報
	/// nullが入っていることがあるので注意
	/// </summary>
	/// <param name="data">状態異常</param>
	/// <returns>状態異常配列</returns>
	NwSkillConfig.BufStatusKind[] setBadStatus( ArrayList data )
	{
		// Same conversion as NwSDataRaidScriptLogContent.setBadStatus: one getBufStatus call per
		// element, order kept, and an empty list gives a zero-length array.
		int count = data.Count;
		NwSkillConfig.BufStatusKind[] bad_status = new NwSkillConfig.BufStatusKind[count];
		for( int i = 0; i < count; i++ ) {
			bad_status[i] = NwSkillConfig.getBufStatus( data[i].ToString() );
		}
		return bad_status;
	}

}//RAID武器データ
