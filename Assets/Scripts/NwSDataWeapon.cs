/*
 * Converts one owned weapon table into typed fields, with the kind and element text mapped to
 * enums by NwWeaponConfig. Only "id", "imageVersion" and "element" are optional, falling back to
 * NwConfig.PARAM_NONE_INT, the default image version and ElementKind.NOTHING; every other key must
 * be present and parse, or the constructor throws.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------------------------
// 所持武器用情報
// --------------------------------------------------------
public class NwSDataWeapon
{
	// ユーザ／ギルド武器データのID
	public long id;
	
	// 武器のID
	public long weapon_id;
	public int image_version;
	
	// 名前
	public string name;
	
	// 説明文
	public string description;
	
	// 種類の文字列
	public NwWeaponConfig.WeaponKind kind;
	
	// レアリティ
	public int rarity;
	
	// レベル
	public int level;
	
	// 属性
	public NwWeaponConfig.ElementKind element;
	
	// 攻撃力
	public int attack_point;
	
	// 防御力
	public int defense_point;
	
	// コスト
	public int equipment_cost;
	
	// スロット数
	public int slot_count;
	
	// 取得日時
	public string got_time;
	
	// 追加ポイント（攻撃力）
	public int additional_attack_point;
	
	// 追加ポイント（防御力）
	public int additional_defense_point;
	
	// 追加スロット数
	public int additional_slot_count;

	/// <summary>
	/// A lookup on a missing key returns null and its ToString throws NullReferenceException, so
	/// the first missing required key, e.g. "name", stops construction. The bonus attack, defence
	/// and slot values are stored apart from the base ones and are not added to them here, and
	/// gotTime stays a raw string.
	/// </summary>
	public NwSDataWeapon (Hashtable data)
	{
		//
		// 受け取った情報をインスタンスに格納
		//
		
		// ユーザ／ギルド武器データのID
		this.id = data.ContainsKey ("id") ? long.Parse (data ["id"].ToString ()) : NwConfig.PARAM_NONE_INT;
		
		// 武器のID
		this.weapon_id = long.Parse (data ["weaponId"].ToString ());
		
		// 画像登録番号
		this.image_version = data.ContainsKey ("imageVersion") ? int.Parse (data ["imageVersion"].ToString ())
            : AssetBundleManager.DEFAULT_IMAGE_VERSION;
		
		// 名前
		this.name = data ["name"].ToString ();
		
		// 説明文
		this.description = data ["description"].ToString ();
		
		// 種類の文字列
		this.kind = NwWeaponConfig.getWeaponKind (data ["kind"].ToString ());
		
		// レアリティ
		this.rarity = int.Parse (data ["rarity"].ToString ());
		
		// レベル
		this.level = int.Parse (data ["level"].ToString ());
		
		// 属性
		this.element = data.ContainsKey ("element") ? NwWeaponConfig.getElementKind (data ["element"].ToString ())
			: NwWeaponConfig.ElementKind.NOTHING;
		
		// 攻撃力
		this.attack_point = int.Parse (data ["attackPoint"].ToString ());
		
		// 防御力
		this.defense_point = int.Parse (data ["defensePoint"].ToString ());
		
		// コスト
		this.equipment_cost = int.Parse (data ["equipmentCost"].ToString ());
		
		// スロット数
		this.slot_count = int.Parse (data ["slotCount"].ToString ());
		
		// 取得日時
		this.got_time = data ["gotTime"].ToString ();
		
		// 追加ポイント（攻撃力）
		this.additional_attack_point = int.Parse (data ["additionalAttackPoint"].ToString ());
		
		// 追加ポイント（防御力）
		this.additional_defense_point = int.Parse (data ["additionalDefensePoint"].ToString ());
		
		// 追加スロット数
		this.additional_slot_count = int.Parse (data ["additionalSlotCount"].ToString ());
	}
}
