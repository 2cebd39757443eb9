/// <summary>
/// お知らせ情報データ
/// </summary>
public class NwSDataNotice
{
	public long id;
	public string title;
	/// <summary>
	/// Both keys are required. A missing key makes the Hashtable lookup return null, and calling
	/// ToString on it throws.
	/// </summary>
	public NwSDataNotice(System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		title = data["title"].ToString();
	}
}
