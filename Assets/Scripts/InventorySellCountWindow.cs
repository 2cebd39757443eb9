/*
 * Window where the player types a quantity of a material to sell and sends the sale. pushText
 * opens a numeric text field whose result is copied into input_value. pushSell sends the material
 * id and that number, and the responses show a popup whose close runs the caller's delegate.
 */
using UnityEngine;

public class InventorySellCountWindow : MonoBehaviour {

	/// <summary>
	/// アイテム売却用のデリゲート.
	/// </summary>
	public delegate void ItemSellDel();

	private ItemSellDel _del;

	public SpriteText have_value;
	public SpriteText input_value;

	NwSDataMaterial _data = null;

	/// <summary>
	/// 売却数入力ウィンドウ内部のデータをセットする.
	/// </summary>
	/// <param name="data">Data.</param>
	public void setData(NwSDataMaterial data, ItemSellDel del = null)
	{
		_del = del;
		_data = data;
		have_value.Text = _data.own_count.ToString();
	}

	/// <summary>
	/// テキストフィールド表示.
	/// </summary>
	void pushText()
	{
		// テキストフィールドエレメント作成
		string now_str = input_value.Text;
		// Input is capped at four characters on a number keyboard, starting from the current
		// entry.
		TextFieldOptions options = new TextFieldOptions(string.Empty, false, 
			                                      4,
			                                      checkDigit, KeyboardType.NUMBER, now_str, string.Empty, closeTextFieldWindow);
		TextFieldManager.Instance.showWindow(false, options);
	}

	/// <summary>
	/// アイテム売却処理
	/// </summary>
	void pushSell()
	{
		NwMaterialSell ns = NetworkManager.instance.getNwMaterialSell();
		((NwCmdBase)ns).setCallBack(successConnect, errorConnect);
		// Sells the quantity typed in input_value for this material's id.
		ns.execCmd(_data.id, int.Parse(input_value.text));
	}

	/// <summary>
	/// テキスト正規化
	/// </summary>
	/// <param name="text">Text.</param>
	void checkDigit(string text)
	{
		string str = text;
		input_value.Text = str;
		closeTextFieldWindow(string.Empty);
	}

	/// <summary>
	/// 売却成功
	/// </summary>
	void successConnect()
	{
		// 閲覧ウィンドウを閉じて、マテリアルリストを再読み込みする
		string str = string.Format(TextManager.getText("sell_result"), _data.name, _data.gold.ToString());
		PopUpWindowManager.Instance.singleButtonPopup(str, true);
		// Runs the caller's delegate and then destroys this window, but only after the popup is
		// dismissed.
		PopUpWindowManager.Instance.setCallback(() => {
			if (_del != null) {
				_del();
			}
			Destroy(this.gameObject);
		});
	}

	/// <summary>
	/// 売却エラー
	/// </summary>
	/// <param name="error">エラータイプ.</param>
	void errorConnect(NetworkManager.NetworkError error)
	{
		// Only an INCONSISTENT error whose detail is NOT_HAVE produces a message here, and that
		// path leaves the window open.
		switch(error)
		{
			case NetworkManager.NetworkError.INCONSISTENT:
				NwMaterialSell.ErrorType etype = NetworkManager.instance.getNwMaterialSell().getError();
				switch(etype)
				{
					case NwMaterialSell.ErrorType.NOT_HAVE:
						string str = TextManager.getText("error_material_not_have");
						PopUpWindowManager.Instance.singleButtonPopup(str, true);
						PopUpWindowManager.Instance.setCallback(() => {if (_del != null) _del();});
						break;
				}
				break;
		}
	}

	/// <summary>
	/// テキスト入力終了時のデリゲート
	/// </summary>
	/// <param name="text">Text.</param>
	private void closeTextFieldWindow(string text)
	{
		TextFieldManager.Instance.closeWindow(); // 閉じて
	}
}
