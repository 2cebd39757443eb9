// 消費アイテムをタッチした時のコールバック
public delegate void InventorySupplyDelegate(NwDataSupplyList data);
