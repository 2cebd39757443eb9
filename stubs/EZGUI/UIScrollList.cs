// Stand-in for the EZGUI toolkit: a scroll list. It holds its items in order and snaps to one of them; nothing is drawn or dragged.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public delegate void ItemSnappedDelegate(IUIListObject item);

	public bool controlIsEnabled = true;

	readonly List<IUIListObject> _items = new List<IUIListObject>();
	float _scroll_pos;
	int _snapped_index = -1;
	ItemSnappedDelegate _snapped_del;

	public int Count { get { return _items.Count; } }

	// 0 = 先頭、1 = 末尾
	public float ScrollPosition { get { return _scroll_pos; } }

	public void AddItem(GameObject item)
	{
		AddItem(item.GetComponent<UIListItemContainer>());
	}

	public void AddItem(UIListItemContainer item)
	{
		InsertItem(item, _items.Count);
	}

	public void InsertItem(UIListItemContainer item, int index)
	{
		_items.Insert(index, item);
		item.transform.parent = transform;
		RepositionItems();
	}

	public void ClearList(bool destroy)
	{
		if (destroy)
		{
			foreach (IUIListObject item in _items) Destroy(item.gameObject);
		}
		_items.Clear();
		_scroll_pos = 0f;
		_snapped_index = -1;
	}

	public void RepositionItems()
	{
		for (int i = 0; i < _items.Count; i++) _items[i].Index = i;
		if (_snapped_index >= _items.Count) _snapped_index = _items.Count - 1;
	}

	public void ScrollListTo(float pos)
	{
		_scroll_pos = System.Math.Min(System.Math.Max(pos, 0f), 1f);
		if (_items.Count > 0) _snap((int)System.Math.Round(_scroll_pos * (_items.Count - 1)));
	}

	/// <summary>
	/// Ignores scrollTime and snaps at once; EZGUI scrolls there over scrollTime seconds.
	/// </summary>
	public void ScrollToItem(int index, float scrollTime)
	{
		_snap(index);
	}

	public void AddItemSnappedDelegate(ItemSnappedDelegate del)
	{
		_snapped_del += del;
	}

	// 描画しないのでカメラの更新は無い
	public void UpdateCamera()
	{
	}

	void _snap(int index)
	{
		_snapped_index = index;
		_scroll_pos = (_items.Count > 1) ? (float)index / (_items.Count - 1) : 0f;
		if (_snapped_del != null) _snapped_del(_items[index]);
	}
}
