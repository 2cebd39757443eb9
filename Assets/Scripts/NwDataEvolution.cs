/*
 * Builds one evolution record from a parsed response table: ID, name, description, coin cost, the
 * weapon it can create and the material it consumes. A missing "gold" becomes 0 and a missing
 * "weapon" becomes null; every other key must be present.
 */
using UnityEngine;
using System.Collections;

// -----------------
// 進化情報
// ----------------- 
public class NwDataEvolution {

	public long id;    					// ID
	public string name;					// 名前
	public string description;			// 説明文
	public int gold;					// 消費コイン
	public NwDataWeaponData weapon;		// 作成出来る武器
	public NwDataMaterial material;		// 消費素材
	
	public NwDataEvolution (Hashtable data)
	{
		// ID
		id = int.Parse(data["id"].ToString());
		
		// 名前
		name = data["name"].ToString();
		
		//説明文
		description = data["description"].ToString();	
		
		// 消費コイン(取得できない場合があるので、その場合はゼロとしておく)
		gold = data.ContainsKey("gold") ? int.Parse(data["gold"].ToString()) : 0;
		
		//作成出来る武器
		weapon = data.ContainsKey("weapon") ? new NwDataWeaponData(data["weapon"] as Hashtable) : null;
		
		//消費素材
		material = new NwDataMaterial(data["material"] as Hashtable);
	}
}
