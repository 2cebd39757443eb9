/// <summary>
/// 戦場探索進行度データ
/// </summary>
public class NwSDataQuestStep
{
	public int step;					// 何％終了時間を進めたか? 1~100
	public NwQuestConfig.IconKind icon;	// アイコン
	/// <summary>
	/// Both keys are required. step is stored without checking its range, and the "icon" string is
	/// mapped by NwQuestConfig.getIconKind.
	/// </summary>
	public NwSDataQuestStep(System.Collections.Hashtable data)
	{
		step	= int.Parse(data["step"].ToString());
		icon	= NwQuestConfig.getIconKind(data["icon"].ToString());
	}
}
