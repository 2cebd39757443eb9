/*
 * Detail popup for one owned weapon that can also sell it. setData keeps the weapon and the owning
 * list; startWeaponSellConnect sends the sale by id; success shows a popup whose callback is
 * refreshList, which makes the list refetch and then closes this window.
 */
using UnityEngine;

// 所持武器詳細情報
public class InventoryWeaponDetailWindow : WeaponDetailBase {
	public LHButton btn_close;
	public LHButton btn_select;

	private NwDataWeaponData _data;							// 武器情報
	private InventoryWeaponList _weapon_scr;				// 所持武器一覧クラスのインスタンス

	// 武器情報のセット
	public void setData(NwDataWeaponData data, InventoryWeaponList weaponScr)
	{
		_data = data;
		_weapon_scr = weaponScr;

		base.setData(data);
	}


	// 売却処理開始
	public void startWeaponSellConnect()
	{
		// 売る
		NwWeaponSell cmd = NetworkManager.instance.getNwWeaponSell();

		cmd.setCallBack(this.successWeaponSellConnect, this.errorSellConnect);
		cmd.execCmd(_data.id);
	}

	// 売却成功
	private void successWeaponSellConnect()
	{
		string txt_message = TextManager.getText("sell_result");
		txt_message = string.Format(txt_message, _data.name);

		PopUpWindowManager.Instance.doubleButtonPopup(txt_message, true, Vector2.zero, Vector2.zero);
		PopUpWindowManager.Instance.setCallback(
			this.refreshList
		);
	}

	// リストの更新
	public void refreshList()
	{
		_weapon_scr.startConnect();

		closeAnim();
	}

	// 売却失敗
	public void errorSellConnect(NetworkManager.NetworkError error)
	{
		// Only INCONSISTENT errors are handled. WEAPON_EQUIP shows a message and leaves the window
		// open; SQL_ERROR shows the not-owned message and refreshes the list; any other type shows
		// nothing.
		if(error == NetworkManager.NetworkError.INCONSISTENT)
		{
			NwWeaponSell.ErrorType err_type = NetworkManager.instance.getNwWeaponSell().getError();

			string txt_message = "Error";

			if(err_type == NwWeaponSell.ErrorType.WEAPON_EQUIP)
			{
				txt_message = TextManager.getText("error_sell_weapon_equip");
				PopUpWindowManager.Instance.singleButtonPopup(txt_message, true, Vector2.zero, Vector2.zero);
			}
			else if(err_type == NwWeaponSell.ErrorType.SQL_ERROR)
			{
				txt_message = TextManager.getText("error_weapon_not_have");
				PopUpWindowManager.Instance.singleButtonPopup(txt_message, true, Vector2.zero, Vector2.zero);
				PopUpWindowManager.Instance.setCallback(this.refreshList);
			}
		}
	}
}
