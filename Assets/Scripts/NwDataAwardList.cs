/*
 * Builds one award entry from a decoded JSON table.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------------------------
// 称号の情報
// --------------------------------------------------------
public class NwDataAwardList
{
	public long id;
	public string name;
	public string description;
	public bool is_choose;		// 選択中の称号か

	public NwDataAwardList(Hashtable data)
	{
		// id, name and description must be present, since a missing key makes ToString throw;
		// isChoose is optional and defaults to false.
		id = long.Parse(data["id"].ToString());
		name = data["name"].ToString();
		description = data["description"].ToString();
		is_choose = data.ContainsKey("isChoose") ? bool.Parse(data["isChoose"].ToString()) : NwConfig.PARAM_NONE_BOOL;
	}
}
