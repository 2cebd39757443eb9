// デッキの合計パラメータ
[System.Serializable]
public class DeckParamater
{
	/// <summary>
	/// Totals for one deck, kept next to the cost cap in _max_equip_cost.
	/// </summary>
	public int		_total_attack_point;	// 攻撃力合計
	public int		_total_defense_point;	// 防御力合計
	public int		_total_equip_cost;		// コスト合計
	public int		_max_equip_cost;		// コスト上限
	public int		_total_speed_point;		// 重さ合計
	public string	_total_speed_rank;		// 速さランク
}
