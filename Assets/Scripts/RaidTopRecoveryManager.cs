/*
 * Shows a window listing recovery items, lets the player scroll to one and use it, then reports
 * the result to the owning raid screen. setData stores the parent, fills the item lists and starts
 * the open animation. Once that animation finishes, a spent item is dropped, the scroll list is
 * built and the buttons are enabled. Update maps the scroll position to the selected index every
 * frame. The yes callback sends a supply request for that item, or goes to the shop when no items
 * are left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaidTopRecoveryManager : MonoBehaviour
{
	/************************************************************
	 * inspector members
	 * **********************************************************
	*/
	public UIScrollList scroll_list = null;
	public RaidTopRecoveryItem base_item = null;

	//animation
	public Animation window_anim = null;

	//textmesh
	public SpriteText title_text = null;
	public SpriteText num_text = null;

	public Vector3 no_item_title_pos = Vector3.zero;

	public GameObject positiveButtonCollider = null;
	public GameObject negativeButtonCollider = null;

	/************************************************************
	 * privates
	 * **********************************************************
	*/
	private RaidTopManager _parent = null;
	private List<NwSDataRecoveryItem> _items = null;
	private NwSupplyAction _cmd_supply_action = null;
	/// <summary>
	/// Counts kept parallel to _items by index, so an entry must be removed from both lists
	/// together.
	/// </summary>
	private List<int> _item_nums = null;
	private int _select_index = 0;
	private int _list_num = 0;
	/// <summary>
	/// Scroll position step between neighbouring items; it is set only when there are two or more
	/// items.
	/// </summary>
	private float _item_space = 0f;

	/************************************************************
	 * functions
	 * **********************************************************
	*/
	private void Update()
	{
		if (scroll_list.Count <= 1 || _items == null) return;

		// Scroll position runs from 0 to 1. With 3 items the step is 0.5, so a position of 0.6
		// gives 1.2, which rounds to index 1.
		_select_index = Mathf.Clamp((int)Mathf.Round(scroll_list.ScrollPosition / _item_space), 0, _list_num - 1);

		num_text.Text = string.Format(TextManager.getText("quest_recover_num"), _item_nums[_select_index]);
	}

	public void setData(NwSDataRecoveryItem[] datas, RaidTopManager manager)
	{
		_parent = manager;

		scroll_list.ClearList(true);
		init(datas);

		_select_index = 0;

		num_text.Text = string.Empty;
		title_text.Text = string.Empty;

		StartCoroutine(_openWindow());
	}

	private void init(NwSDataRecoveryItem[] datas)
	{
		// Runs only once per component: a later setData keeps the items and counts from the first
		// call, even though the scroll list itself is cleared.
		if (_items != null) return;

		if (datas != null)
		{
			_items = new List<NwSDataRecoveryItem>(datas);
			_list_num = datas.Length;

			_item_nums = new List<int>();
			for (int i = 0; i < _list_num; ++i )
			{
				_item_nums.Add(_items[i].quantity);
			}
		}
	}

	private IEnumerator _openWindow()
	{
		window_anim.Play("OpenWindow");

		while (window_anim.isPlaying)
		{
			yield return 0;
		}

		_removeUsedItem();

		positiveButtonCollider.collider.enabled = true;
		negativeButtonCollider.collider.enabled = true;

		if (_list_num > 0)
		{
			_setScrollList();
			num_text.Text = string.Format(TextManager.getText("quest_recover_num"), _item_nums[0]);
			title_text.Text = TextManager.getText("raid_top_recovery_title");

			if (_list_num > 1)
			{
				_item_space = 1f/(_items.Count - 1);
			}
		}
		else if (_list_num == 0)
		{
			title_text.transform.localPosition = no_item_title_pos;
			title_text.Text = TextManager.getText("raid_top_recovery_title_shop");
		}
	}

	private void _removeUsedItem()
	{
		// Removes only the first entry whose count is zero or less and then stops, before the list
		// size is recomputed.
		for (int i = 0; i < _list_num; ++i)
		{
			if (_item_nums[i] <= 0)
			{
				_item_nums.RemoveAt(i);
				_items.RemoveAt(i);

				break;
			}
		}

		_list_num = (_items != null) ? _items.Count : 0;
	}

	private void _setScrollList()
	{
		for (int i = 0; i < _list_num; ++i)
		{
			RaidTopRecoveryItem temp = Instantiate(base_item) as RaidTopRecoveryItem;
			scroll_list.AddItem(temp.list_container);
			temp.setData(_items[i]);

			temp.list_container.UpdateCamera();
		}

		scroll_list.controlIsEnabled = (_list_num > 1);
	}

	protected void cb_pushYes()
	{
		// With no items left, the button leads to the shop instead of sending a request.
		if (_items != null && _items.Count > 0)
		{
			_cmd_supply_action = NetworkManager.instance.getNwSupplyAction();
			_cmd_supply_action.setCallBack(
				new CmdSuccessCallBack(cb_supplyActionSuccess),
				new CmdFailedCallBack((NetworkManager.NetworkError err) => {
					if (err == NetworkManager.NetworkError.INCONSISTENT && _cmd_supply_action.getError() == NwSupplyAction.ErrorType.CAN_NOT_USE)
					{
						PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_supply_can_not_use"), true);
						PopUpWindowManager.Instance.setCallback(() => {
							SceneManager.instance.startTopConnect("RaidTop");
						}, null);
					}
				})
			);
			// Sends the id of the item under the current scroll selection.
			_cmd_supply_action.execCmd(_items[_select_index].id, 1);
		}
		else
		{
			SceneManager.instance.startTopConnect("Shop");
		}
	}

	private void cb_supplyActionSuccess()
	{
		NwDataSupplyAction data = _cmd_supply_action.getData();
		// Keeps the count returned by the server, so the next opening drops the item once that
		// count reaches zero.
		_item_nums[_select_index] = data.supply.own_count;
		_parent.setBattleButton(data.after);
		StartCoroutine(_closeWindow());
	}

	protected void cb_pushNo()
	{
		StartCoroutine(_closeWindow());
	}

	private IEnumerator _closeWindow()
	{
		// Buttons stay disabled from here until the next open animation completes.
		positiveButtonCollider.collider.enabled = false;
		negativeButtonCollider.collider.enabled = false;

		window_anim.Play("CloseWindow");

		while (window_anim.isPlaying)
		{
			yield return 0;
		}

		gameObject.SetActive(false);
	}
}
