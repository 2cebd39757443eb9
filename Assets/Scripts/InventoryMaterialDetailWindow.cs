/*
 * Shows an owned material and sells a chosen count of it. setData fills the base window and unit
 * price, showTextField asks for a count, checkDigit validates it against own_count, startConnect
 * sends the sale, and successConnect reports the gold earned and refreshes the list set by
 * setMainScr. _txt_num carries the accepted count between these steps and starts as "1", so the
 * last accepted count becomes the next default. setEvolutionMode hides selling and centers the
 * close button.
 */
using UnityEngine;

// 所持アイテム詳細ウィンドウ
public class InventoryMaterialDetailWindow : MaterialDetailWindow
{
	private InventoryMaterialList _material_list_scr;
	private NwSDataMaterial _data;

	// Editor

	public GameObject btn_sell;
	public GameObject btn_close;
	public SpriteText sell_price;

	// Member

	private string _txt_num = "1";	// テキストボックスに入った文字

	public void setData(NwSDataMaterial data)
	{
		_data = data;

		// Passes the fields to the MaterialDetailWindow overload, which loads the image and fills
		// the labels.
		setData(data.material_id, data.image_version, data.own_count, data.name, data.description, data.rarity, data.kind, data.element);

		// 売却金額
		sell_price.Text = string.Format(TextManager.getText("common_sell_price"), _data.gold);
	}

	public void setMainScr(InventoryMaterialList scr)
	{
		_material_list_scr = scr;
	}

	// テキストフィールドウィンドウ表示 
	private void showTextField()
	{
		// The prompt text shows the unit gold and the owned count.
		string txt = string.Format(TextManager.getText("Inventory_select_sub_text"), _data.gold.ToString(), _data.own_count.ToString());

		TextFieldOptions option = new TextFieldOptions(
			TextManager.getText("Inventory_select_count"),
			false,
			4,
			this.checkDigit,			// OKコールバック 
			KeyboardType.NUMBER,
			_txt_num,
			txt,
			this.closeTextFieldWindow	// キャンセルボックスを閉じる
		);

		TextFieldManager.Instance.showWindow(false, option);
	}

	// 入力チェック
	private void checkDigit(string text)
	{
		int val = 0;
		bool flag = false;

		// Only 1..own_count passes. Example with own_count 5: "3" passes; "0" gets the zero
		// warning; "7" the over warning; "abc", empty, or a number too large for int gets the
		// integer warning, and the field stays open.
		if (!string.IsNullOrEmpty(text))
		{
			if (int.TryParse(text, out val)) 
			{
				if (val <= 0) 
				{
					PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("sell_item_warning_zero"), true, Vector2.zero, Vector2.zero);
					flag = true;
				}
				else if (val > _data.own_count)
				{
					PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("sell_item_warning_over"), true, Vector2.zero, Vector2.zero);
					flag = true;
				}
			} 
			else 
			{
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("sell_item_warning_int"), true, Vector2.zero, Vector2.zero);
				flag = true;
			}
		}
		else
		{
			PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("sell_item_warning_int"), true, Vector2.zero, Vector2.zero);
			flag = true;
		}

		if (!flag)
		{
			// Stores the parsed value, so "007" becomes "7"; later int.Parse calls rely on this
			// being a plain integer.
			_txt_num = val.ToString();
			closeTextFieldWindow("");

			startConnect();
		}
	}

	// テキストフィールドウィンドウ非表示
	private void closeTextFieldWindow(string text)
	{
		TextFieldManager.Instance.closeWindow();
	}

	// 売却処理開始
	private void startConnect()
	{
		// 売る
		NwMaterialSell cmd = NetworkManager.instance.getNwMaterialSell();

		cmd.setCallBack(this.successConnect, errorConnect);
		cmd.execCmd(_data.id, int.Parse(_txt_num));
	}

	// 売却成功
	private void successConnect()
	{
		NwMaterialSell cmd = NetworkManager.instance.getNwMaterialSell();

		// Uses the price returned by the sell command, not _data.gold. Example: selling_price 120
		// and count 3 give 360.
		int gold = cmd.getData().selling_price * int.Parse(_txt_num);

		PopUpWindowManager.Instance.singleButtonPopup(string.Format(TextManager.getText("sell_result"), _data.name, gold.ToString()), true, Vector2.zero, Vector2.zero);
		// The list refresh and window close wait until this popup is dismissed.
		PopUpWindowManager.Instance.setCallback(refreshList);
	}

	// リストの更新
	private void refreshList()
	{
		_material_list_scr.startConnect();

		closeAnim();
	}

	// 売却失敗
	private void errorConnect(NetworkManager.NetworkError error)
	{
		// Only an INCONSISTENT error with NOT_HAVE shows a popup and refreshes; other errors get
		// no handling here.
		if(error == NetworkManager.NetworkError.INCONSISTENT)
		{
			NwMaterialSell.ErrorType err_type = NetworkManager.instance.getNwMaterialSell().getError();

			if(err_type == NwMaterialSell.ErrorType.NOT_HAVE)
			{
				string txt_message = TextManager.getText("error_material_not_have");
				PopUpWindowManager.Instance.singleButtonPopup(txt_message, true, Vector2.zero, Vector2.zero);
				PopUpWindowManager.Instance.setCallback(refreshList);
			}
		}
	}

	public void setEvolutionMode()
	{
		btn_sell.SetActive(false);

		// 戻るボタンを中心に持ってくる
		Vector3 pos = btn_close.transform.localPosition;
		// Only x changes, so the close button keeps its height and depth.
		pos.x = 0;
		btn_close.transform.localPosition = pos;

	}
}
