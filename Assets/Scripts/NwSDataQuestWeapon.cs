/// <summary>
/// 戦場探索の武器データ
/// </summary>
public class NwSDataQuestWeapon
{
	public long weapon_id;
	public string name;
	public int rarity;
	public int image_version;
	/// <summary>
	/// Every key is required, including "imageVersion", which has no default here. The camelCase
	/// keys map onto snake_case fields, e.g. "weaponId" feeds weapon_id.
	/// </summary>
	public NwSDataQuestWeapon(System.Collections.Hashtable result)
	{
		weapon_id = long.Parse(result["weaponId"].ToString());
		name = result["name"].ToString();
		rarity = int.Parse(result["rarity"].ToString());
		image_version = int.Parse(result["imageVersion"].ToString());
	}
}
