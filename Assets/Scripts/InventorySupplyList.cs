/*
 * Lists supply items and uses one on request. show reuses the NwSupplyList result when the command
 * is no longer in its initial state and fetches otherwise; endConnect and createList rebuild the
 * scroll list from the command's data. Touching an item stores it in _data, locks scrolling and
 * asks for confirmation; OK uses one unit, and the result popups re-enable the list and fetch
 * again so counts stay current.
 */
using UnityEngine;

// 強化補給アイテム一覧
public class InventorySupplyList : InventoryBase {
	public TitleHeaderManager	header;					// ヘッダー
	private NwSupplyList		_cmd;					// APIコマンドクラス
	public GameObject			supply_item;
	private NwDataSupplyList	_data;

	public override void show()
	{
		base.show();

		_cmd = NetworkManager.instance.getNwSupplyList();

		// True when the command reports it is not in its initial state, meaning it already holds
		// data to list.
		_is_connected = ! _cmd.isInit();
		if(! _is_connected)
		{
			startConnect();
		}
		else
		{
			createList();
		}
	}

	// API接続
	public void startConnect()
	{
		_cmd = NetworkManager.instance.getNwSupplyList();

		// type = 100 は全てのアイテム取得
		_cmd.setCallBack(this.endConnect,  delegate(NetworkManager.NetworkError err) { });
		_cmd.execCmd(100, -1);
	}

	// API接続
	public void endConnect()
	{
		_is_connected = true;

		createList();
	}

	// リストの作成
	private void createList()
	{
		// Clearing first keeps a refetch from appending duplicates.
		scroll_list.clearList();

		NwDataSupplyList[] data_list = _cmd.getData();
		int cnt = data_list.Length;

		for(int i = 0; i < cnt; ++i)
		{
			GameObject target = Instantiate(supply_item) as GameObject;
			target.GetComponent<InventorySupplyContainer>().setData(data_list[i],  this.callbackTouchItem);
			scroll_list.addItem(target.GetComponent<LHScrollItem>());
		}
	}

	// アイテムタッチ
	public void callbackTouchItem(NwDataSupplyList data)
	{
		_data = data;

		// Scrolling stays off until closePopupWindow runs from cancel or a result popup.
		scroll_list.is_enabled = false;

		string txt_message = TextManager.getText("supply_use_info");
		txt_message = string.Format(txt_message, data.name, data.own_count);

		// 確認ダイアログ
		PopUpWindowManager.Instance.doubleButtonPopup(txt_message, true, Vector2.zero, Vector2.zero);
		PopUpWindowManager.Instance.setCallback(	   // OKボタンタッチ
			this.startSupplyUseConnect,
			this.closePopupWindow);					   // キャンセルボタンタッチ
	}

	// 使用開始
	public void startSupplyUseConnect()
	{
		// 補給アイテムを使用する
		NwSupplyAction cmd = NetworkManager.instance.getNwSupplyAction();
		cmd.setCallBack(
			delegate() {

				string txt_message;

				// Every kind except storage expansion gets the generic message with the item name;
				// expansion shows the supply name and the before and after capacities.
				if( cmd.getData().kind != NwDataSupplyAction.SupplyType.EXPAND_STOCKS_SPACE )
				{
					txt_message = TextManager.getText("supply_use_result");
					txt_message = string.Format(txt_message, _data.name);
				}
				else
				{
					// 倉庫容量拡張
					txt_message = string.Format(TextManager.getText("supply_use_extend_storage"), cmd.getData().supply.name, cmd.getData().before, cmd.getData().after);
				}

				// ポップアップ表示
				PopUpWindowManager.Instance.singleButtonPopup(txt_message, true, Vector2.zero, Vector2.zero);
				PopUpWindowManager.Instance.setCallback(
					delegate() { closePopupWindow(); startConnect(); }
				);
			},
			this.errorUseConnect
		);
		// Uses exactly one unit of the touched item.
		cmd.execCmd(_data.id, 1);
	}

	// 成功時
	private void successConnect()
	{
		string txt_message = TextManager.getText("supply_use_result");
		txt_message = TextManager.getText("supply_use_extend_storage");
		txt_message = string.Format(txt_message, _data.name);

		// ポップアップ表示
		PopUpWindowManager.Instance.singleButtonPopup(txt_message, true, Vector2.zero, Vector2.zero);
		PopUpWindowManager.Instance.setCallback(
			delegate() { closePopupWindow(); startConnect(); }
		);
	}

	// 失敗時
	private void errorUseConnect(NetworkManager.NetworkError error)
	{
		// Other error kinds show nothing here and leave scroll_list.is_enabled false.
		if (error == NetworkManager.NetworkError.INCONSISTENT)
		{
			string txt_message = TextManager.getText("error_supply_can_not_use");

			PopUpWindowManager.Instance.singleButtonPopup(txt_message, true, Vector2.zero, Vector2.zero);
			PopUpWindowManager.Instance.setCallback(
				delegate() { closePopupWindow(); startConnect(); }
			);
		}
	}

	// ポップアップを閉じた
	private void closePopupWindow()
	{
		scroll_list.is_enabled = true;
	}
}
