/// <summary>
/// レイドの猛獣予想武器データ
/// </summary>
public class NwSDataRaidEnemyWeapon
{
	public int priority;													// 攻撃優先順
	public NwWeaponConfig.ElementKind element;								// 武器属性
	public NwWeaponConfig.WeaponEquipmentArea	equipment_area;				// 武器装備エリア

	/// <summary>
	/// All three keys are required. The "element" and "equipmentArea" strings are mapped to enums
	/// by NwWeaponConfig.
	/// </summary>
	public NwSDataRaidEnemyWeapon(System.Collections.Hashtable data)
	{
		priority = int.Parse(data["priority"].ToString());
		element = NwWeaponConfig.getElementKind(data["element"].ToString());
		equipment_area = NwWeaponConfig.getWeaponEquipmentArea(data["equipmentArea"].ToString());
	}

	/// <summary>
	/// Each call returns a new NwDataWeaponData that copies only priority, element and
	/// equipment_area. Its other members keep whatever its parameterless constructor sets.
	/// </summary>
	public NwDataWeaponData converWeaponData() {
		NwDataWeaponData data = new NwDataWeaponData();
		data.priority	= this.priority;
		data.element	= this.element;
		data.equipment_area = equipment_area;
		return data;
	}
}
