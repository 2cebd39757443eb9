/*
 * Runs the stamina-recovery window. setData rebuilds the scroll list, blocks touches and opens the
 * window. After the open animation, an item whose owned count is zero is pruned and the rest are
 * listed; when nothing is left, a shop prompt is shown instead. Update tracks which item the
 * scroll position points at. YES uses that item through the supply command and closes on success,
 * or goes to the shop when the list is empty. NO closes the window, or returns to MyPage when the
 * list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スタミナ回復ウィンドウ.
/// </summary>
public class QuestRecoveryManager : MonoBehaviour {
	// Public.
	public TouchManager touch_manager;
	public UIScrollList scroll_list;
	public QuestRecoveryItem base_item;
	public QuestManager quest_manager;
	public Animation window_anim;
	public SpriteText title_text;
	public SpriteText num_text;
	public Vector3 no_item_title_pos;
	public GameObject positiveButtonCollider;
	public GameObject negativeButtonCollider;

	// Private.
	private List<NwSDataQuestRecoveryItem> _items;
	private NwSupplyAction _cmd_supply_action;
	private List<int> _item_nums;

	private int _select_index;
	private int _list_num;
	private float _item_space;

	// スクロールリスト
	public void Update() {
		// The count check also keeps the division below from running before _item_space is set,
		// since it is only assigned when there is more than one item.
		if (scroll_list.Count <= 1 || _items == null) return;

		// The scroll position is split into equal steps of _item_space. For example, 4 items give
		// 1/3, so a position of 0.4 gives 1.2, which rounds to index 1.
		_select_index = Mathf.Clamp((int)Mathf.Round(scroll_list.ScrollPosition / _item_space), 0, _list_num - 1);
		num_text.Text = string.Format(TextManager.getText("quest_recover_num"), _item_nums[_select_index]);
	}
	
	// データセット.
	public void setData(NwSDataQuestRecoveryItem[] datas) {
		// スクロールリストクリア.
		scroll_list.ClearList(true);
		
		init(datas);
		
		_select_index = 0;
		num_text.Text = string.Empty;
		title_text.Text = string.Empty;
		touch_manager.setBlock();
		
		StartCoroutine(_openWindow());
	}

	// 初期化.
	private void init(NwSDataQuestRecoveryItem[] datas) {
		// Only the first call with non-null data fills the lists. Later calls keep the stored
		// items and counts, which cb_supplyActionSuccess updates in place.
		if (_items != null) return;

		if (datas != null) {
			// List変換.
			_items = new List<NwSDataQuestRecoveryItem>(datas);
			_list_num = datas.Length;
			_item_nums = new List<int>();
			for (int i = 0; i < _list_num; ++i) {
				_item_nums.Add(_items[i].own_count);
			}
		}
	}

	// ウィンドウオープン.
	private IEnumerator _openWindow() {
		window_anim.Play("OpenWindow");
		while (window_anim.isPlaying) yield return 0;

		_removeUsedItem();

		// ボタン有効にする.
		positiveButtonCollider.collider.enabled = true;
		negativeButtonCollider.collider.enabled = true;

		// スクロールリストセット.
		if (_list_num > 0) {
			// スクロールリスト作成
			_setScrollList();
			// 個数テキスト初期化
			num_text.Text = string.Format(TextManager.getText("quest_recover_num"), _item_nums[0]);
			title_text.Text = TextManager.getText("quest_recover_title");

			// スクロールバーの初期化
			if (_list_num > 1)
				_item_space = 1f / (_items.Count - 1);
		}
		// アイテムが無い場合はショップに飛ばす.
		else if (_list_num == 0) {
			title_text.transform.localPosition = no_item_title_pos;
			title_text.Text = TextManager.getText("quest_recovery_title_shop");
		}
	}

	private void _removeUsedItem() {
		for (int i = 0; i < _list_num; i++) {
			if (_item_nums[i] <= 0) {
				_item_nums.RemoveAt(i);
				_items.RemoveAt(i);
				break;
			}
		}
		// _items stays null when setData was first given null, so the count falls back to 0 and
		// the shop prompt path is taken.
		_list_num = _items != null ? _items.Count : 0;
	}

	// スクロールリストセット.
	private void _setScrollList() {
		for (int i = 0; i < _list_num; i++) {
			// 各アイテムの作成
			QuestRecoveryItem item = Instantiate (base_item) as QuestRecoveryItem;
			// ScrollListに追加
			scroll_list.AddItem (item.list_container);
			item.setData (_items [i]);
			// UICameraから見えるように。
			item.list_container.UpdateCamera ();
		}
		// スクロール可能にする
		scroll_list.controlIsEnabled = _list_num > 1;
	}

	// YES ボタン.
	protected void cb_pushYes() {
		if (_items != null && _items.Count > 0) {
			// スタミナ回復.
			_cmd_supply_action = NetworkManager.instance.getNwSupplyAction();
			_cmd_supply_action.setCallBack(cb_supplyActionSuccess, (err) => { });
			_cmd_supply_action.execCmd(_items[_select_index].user_supply_id, 1);
		} else {
			// スタミナショップに飛ぶ.
			SceneManager.instance.startTopConnect("Shop");
		}
	}

	// 回復成功.
	private void cb_supplyActionSuccess() {
		NwDataSupplyAction data = _cmd_supply_action.getData();
		// Storing the server's new owned count lets a later opening prune the item once its count
		// reaches zero.
		_item_nums[_select_index] = data.supply.own_count;
		quest_manager.updateStamina(data.after);

		StartCoroutine(_closeWindow());
	}

	// NO ボタン.
	protected void cb_pushNo() {
		if (_items != null && _items.Count > 0) {
			StartCoroutine(_closeWindow());
		} else {
			// マイページへ帰る.
			SceneManager.instance.startTopConnect("MyPage");
		}
	}

	// ウィンドウクローズ.
	private IEnumerator _closeWindow() {
		// ボタンを無効にする.
		positiveButtonCollider.collider.enabled = false;
		negativeButtonCollider.collider.enabled = false;

		touch_manager.setUnBlock();
		window_anim.Play("CloseWindow");
		while (window_anim.isPlaying) yield return 0;
		gameObject.SetActive(false);
	}
}
