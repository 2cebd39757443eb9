// 素材をタッチした時のコールバック
public delegate void InventoryMaterialDelegate(NwSDataMaterial data);
