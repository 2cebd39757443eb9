/*
 * Turns a server list of raid finale event entries into one object holding what each effect needs.
 * NwSDataRaidEvent walks the list, has NwEnemyConfig.getEventStatus classify each entry's "kind"
 * string, and fills either the evolved enemy or the matching before/after pair.
 * NwSDataRaidEventLevelupSkill parses one skill snapshot whose id, name and description keys are
 * all required.
 */
using System.Collections;

/// <summary>
/// RAIDフィナーレの演出情報
/// </summary>
public class NwSDataRaidEvent
{
	/// <summary>
	/// Stays null unless an EVOLVE entry with an "enemy" key is present; the fields for any kind
	/// missing from the list also stay null.
	/// </summary>
	public NwSDataRaidEnemy enemy;// 進化後モンスター情報
	public NwSDataRaidEventLevelupSkill before_skill;	// スキルレベルアップ前情報
	public NwSDataRaidEventLevelupSkill after_skill;	// スキルレベルアップ後情報
	public NwSDataPvPFinishLevelUp level_up_before;	// レベルアップ前情報
	public NwSDataPvPFinishLevelUp level_up_after;	// レベルアップ後情報
	public NwSDataPvPFinishRankUp rank_up_before;	// ランクアップ前情報
	public NwSDataPvPFinishRankUp rank_up_after;	// ランクアップ後情報

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="datas">演出情報</param>
	public NwSDataRaidEvent( ArrayList datas )
	{
		int count = datas.Count;
		for( int i = 0; i < count; i++ ) {
			Hashtable data = datas[i] as Hashtable;
			// An entry whose status matches none of the four cases is skipped. If the same kind
			// appears twice, the later entry overwrites the fields set by the earlier one.
			switch( NwEnemyConfig.getEventStatus( data["kind"].ToString() ) )
			{
				case NwEnemyConfig.EventStatus.EVOLVE:
					if( data.ContainsKey( "enemy" ) ) {
						this.enemy = new NwSDataRaidEnemy( data["enemy"] as Hashtable );
					}
					break;
				case NwEnemyConfig.EventStatus.LEVELUP_SKILL:
					// Unlike EVOLVE, there is no key check here, so a LEVELUP_SKILL entry must
					// carry both beforeSkill and afterSkill.
					this.before_skill = new NwSDataRaidEventLevelupSkill( data["beforeSkill"] as Hashtable );
					this.after_skill = new NwSDataRaidEventLevelupSkill( data["afterSkill"] as Hashtable );
					break;
				case NwEnemyConfig.EventStatus.PVP_LEVEL_UP:
					this.level_up_before = new NwSDataPvPFinishLevelUp( data["before"] as Hashtable );
					this.level_up_after = new NwSDataPvPFinishLevelUp( data["after"] as Hashtable );
					break;
				case NwEnemyConfig.EventStatus.PVP_RANK_UP:
					this.rank_up_before = new NwSDataPvPFinishRankUp( data["before"] as Hashtable );
					this.rank_up_after = new NwSDataPvPFinishRankUp( data["after"] as Hashtable );
					break;
			}
		}
	}

}

/// <summary>
/// スキルレベルアップ情報
/// </summary>
public class NwSDataRaidEventLevelupSkill
{
	public long id;	// スキルID
	public string name;// スキル名
	public string description;	// スキル詳細

	public NwSDataRaidEventLevelupSkill( Hashtable data )
	{
		// A missing key here makes ToString throw, and long.Parse throws if the text is not an
		// integer.
		this.id = long.Parse( data["id"].ToString() );
		this.name = data["name"].ToString();
		this.description = data["description"].ToString();
	}

}
