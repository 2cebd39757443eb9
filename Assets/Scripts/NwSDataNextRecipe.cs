/// <summary>
/// 次の合成レシピデータ
/// </summary>
public class NwSDataNextRecipe
{
	public long id;
	public string name;
	public string description;
	public NwSDataWeapon weapon;
	public NwSDataRecipePattern[] patterns;
	/// <summary>
	/// Requires the keys "id", "name", "description", "weapon" and "patterns". A missing key makes
	/// the lookup return null, so the ToString call or the pattern setup throws instead of falling
	/// back to a default value.
	/// </summary>
	public NwSDataNextRecipe(System.Collections.Hashtable data)
	{
		id = long.Parse(data["id"].ToString());
		name = data["name"].ToString();
		description = data["description"].ToString();
		weapon = new NwSDataWeapon(data["weapon"] as System.Collections.Hashtable);
		setPatternData(data["patterns"] as System.Collections.ArrayList);
	}

	/// <summary>
	/// Builds one NwSDataRecipePattern per list element, in list order. An empty list gives a
	/// zero-length array, not null.
	/// </summary>
	private void setPatternData(System.Collections.ArrayList data)
	{
		int num = data.Count;
		patterns = new NwSDataRecipePattern[num];
		for (int i = 0; i < num; i++) {
			patterns[i] = new NwSDataRecipePattern(data[i] as System.Collections.Hashtable);
		}
	}
}
