/// <summary>
/// 戦場探索終了時ユーザーレベルアップデータ
/// </summary>
public class NwSDataQuestLevelUp
{
	public int level;					// レベル
	public int max_stamina;				// 最大体力
	public int max_equipment_cost;		// 最大装備枠数
	/// <summary>
	/// Every key is required, unlike in the PvP level-up data. A missing "level", "maxStamina" or
	/// "maxEquipmentCost" throws instead of defaulting to PARAM_NONE_INT.
	/// </summary>
	public NwSDataQuestLevelUp(System.Collections.Hashtable data)
	{
		level				= int.Parse(data["level"].ToString());
		max_stamina			= int.Parse(data["maxStamina"].ToString());
		max_equipment_cost	= int.Parse(data["maxEquipmentCost"].ToString());
	}
}
