/// <summary>
/// 対人戦終了時ユーザーレベルアップデータ
/// </summary>
public class NwSDataPvPFinishLevelUp
{
	public int	level;				// レベル
	public int	max_stamina;		// 最大スタミナ
	public int	max_equipment_cost;	// 最大装備枠使用数
	/// <summary>
	/// Every key is optional. An absent key leaves its field at NwConfig.PARAM_NONE_INT instead of
	/// throwing. The source keys are camelCase, e.g. "maxStamina" feeds max_stamina.
	/// </summary>
	public NwSDataPvPFinishLevelUp(System.Collections.Hashtable result)
	{
		level = result.ContainsKey("level") ? int.Parse(result["level"].ToString()) : NwConfig.PARAM_NONE_INT;
		max_stamina = result.ContainsKey("maxStamina") ? int.Parse(result["maxStamina"].ToString()) : NwConfig.PARAM_NONE_INT;
		max_equipment_cost = result.ContainsKey("maxEquipmentCost") ? int.Parse(result["maxEquipmentCost"].ToString()) : NwConfig.PARAM_NONE_INT;
	}
}
