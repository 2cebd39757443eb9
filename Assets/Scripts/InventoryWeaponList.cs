/*
 * Shows owned weapons. show fetches only while not yet connected; endConnect copies the command's
 * data into _weapon_data_list and builds tiles. createList sorts that copy in place by
 * CurSortIndex and skips items failing CurFilterIndex; both indices are ints cast to enums and
 * start at 0 in Start. Touching a tile opens a detail window and disables scrolling until the
 * window's end callback.
 */
using System.Collections.Generic;
using UnityEngine;

// 所持武器一覧
public class InventoryWeaponList : InventoryBase {
	// Editor

	public GameObject			weapon_item;				// 武器情報アイテム
	public InventoryHeader		header_scr;					// ヘッダー
	public WeaponListHelper		weapon_list_helper;
	public InventoryWeaponDetailWindow deck_detail_window;	// 武器情報表示
	public InventoryMain		main_scr;

	// Member

	private NwWeaponList		_cmd;							// APIコマンドクラス
	private List<NwDataWeaponData> _weapon_data_list = new List<NwDataWeaponData>();

	void Start()
	{
		CurFilterIndex = 0;
		CurSortIndex = 0;
	}

	public override void show()
	{
		base.show();

		if(! _is_connected)
		{
			startConnect();
		}
	}

	// API接続
	public void startConnect()
	{
		_cmd = NetworkManager.instance.getNwWeaponList();
		// type = 100 は全てのアイテム取得
		_cmd.setCallBack(this.endConnect,  delegate(NetworkManager.NetworkError error) {});
		_cmd.execCmd(100, -1);
	}

	// API接続
	public void endConnect()
	{
		_is_connected = true;

		createData();
		createList();
	}

	public void createData()
	{
		NwDataWeaponData[] data_list = _cmd.getData();

		// Null data keeps the previous list, and endConnect still rebuilds the tiles from it.
		if (data_list == null)
			return;

		_weapon_data_list.Clear();

		int cnt = data_list.Length;

		for(int i = 0; i < cnt; ++i)
		{
			_weapon_data_list.Add(data_list[i]);
		}
	}

	// リストの作成
	public void createList()
	{
		// Sorting through ref changes _weapon_data_list itself, so the order persists into later
		// rebuilds.
		NwWeaponConfig.sort(ref _weapon_data_list, (NwWeaponConfig.WeaponSortMode)CurSortIndex);

		NwWeaponConfig.WeaponFilter filterMode = (NwWeaponConfig.WeaponFilter)CurFilterIndex;
		// Cell size comes from the tile prefab's picture_size.
		Vector2 itemSize = weapon_item.GetComponent<InventoryWeaponContainer>().picture_size;

		weapon_list_helper.initList(itemSize);

		for (int i = 0, n = _weapon_data_list.Count; i < n; i++)
		{
			// ALL skips the match test, so every weapon gets a tile.
			if (filterMode != NwWeaponConfig.WeaponFilter.ALL)
			{
				if (!NwWeaponConfig.isFilterMatchItem(filterMode, _weapon_data_list[i]))
				{
					continue;
				}
			}

			GameObject target = Instantiate(weapon_item) as GameObject;
			target.GetComponent<InventoryWeaponContainer>().setData(_weapon_data_list[i],  this.touchItem);
			weapon_list_helper.addItem(target);
		}
	}

	public int CurFilterIndex { get; set; }
	public int CurSortIndex { get; set; }

	// 武器タッチ
	public void touchItem(NwDataWeaponData data)
	{
		// 詳細情報のポプアップを表示する
		InventoryWeaponDetailWindow window = Instantiate(deck_detail_window) as InventoryWeaponDetailWindow;
		window.setData(data, this);
		// The callback method is named by a string, so renaming endWeaponDetailWindow needs this
		// literal changed too.
		window.setEndCallBack(this.gameObject, "endWeaponDetailWindow");

		scroll_list.is_enabled = false;

		window.inAnim();
	}

	// 武器詳細情報を閉じた時
	private void endWeaponDetailWindow()
	{
		scroll_list.is_enabled = true;
	}
}
