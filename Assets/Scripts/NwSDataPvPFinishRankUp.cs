/// <summary>
/// 対人戦終了時ユーザー階級アップデータ
/// </summary>
public class NwSDataPvPFinishRankUp
{
	public string rank;		// 階級
	public NwSDataPvPFinishRankUp(System.Collections.Hashtable result)
	{
		// When "rank" is absent, the field holds NwConfig.PARAM_NONE_STR rather than null.
		rank = result.ContainsKey("rank") ? result["rank"].ToString() : NwConfig.PARAM_NONE_STR;
	}
}
