/*
 * Writes the given money amount as text into the title header's money field.
 */
using UnityEngine;

public class InventoryHeader : MonoBehaviour {
	
	public InventoryMain _inventory_main_scr;
	public TitleHeaderManager header;

	/// <summary>
	/// ヘッダ情報をセットする.
	/// </summary>
	/// <param name="money">Money.</param>
	public void setHeaderParam(int money)
	{
		header.Money = money.ToString();
	}
}
