// 武器をタッチした時のコールバック
public delegate void InventoryWeaponDelegate(NwDataWeaponData data);
