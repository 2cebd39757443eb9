/*
 * Lists owned materials a page of 100 at a time in a scroll list, three per row. Paging input from
 * InventoryMaterialControll or the page dropdown changes _select_page and calls startConnect,
 * whose request ends in endConnect. That copies the fetched entries into _material_data_list, and
 * createList sorts and filters them, builds the rows and updates the header gold and page
 * controls. Tapping an item opens a detail window and disables scrolling until endMaterialWindow
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryMaterialList : InventoryBase {
	/// <summary>
	/// 通信管理.
	/// </summary>
	private NwMaterialList _cmd;

	/// <summary>
	/// 表示用オブジェクト変数 
	/// </summary>
	public GameObject material_item;
	
	/// <summary>
	/// 現在のページ管理
	/// </summary>
	private int _select_page = 0;
	
	/// <summary>
	/// 所持金表示部分
	/// </summary>
	public TitleHeaderManager header;
	
	/// <summary>
	/// パネルの表示最大数
	/// </summary>
	public int material_width_num = 3;
	/// <summary>
	/// パネル同士の隙間サイス
	/// </summary>
	private float material_width_space = 27;
	
	/// <summary>
	/// マテリアル管理情報保持
	/// </summary>
	private List<NwSDataMaterial> _material_data_list = new List<NwSDataMaterial>();

	/// <summary>
	/// メインスクリプト参照先
	/// </summary>
	public InventoryMain main_scr;
	
	/// <summary>
	/// ウィンドウ管理.
	/// </summary>
	public InventoryMaterialDetailWindow material_detail_window;
	
	public InventoryMaterialControll mat_controll;

	public int CurFilterIndex { get; set; }
	
	public int CurSortIndex { get; set; }
	
	/// <summary>
	/// 初期化.
	/// </summary>
	void Awake()
	{
		// インデックス情報を初期化
		CurFilterIndex = 0;
		CurSortIndex = 0;
		_select_page = 0;
		
		// ページングコントローラー情報を初期化
		mat_controll.setData(pushCenter, pushLeft, pushRight);
		mat_controll.setCenterBtnText(_select_page);
	}
	
	
	///-------------------------------------PUBLIC_METHOD-------------------------------------///
	/// <summary>
	/// マテリアル情報表示部分を描画を開始する.
	/// </summary>
	public override void show()
	{
		base.show();
		_select_page = 0;
		// Rebuilds from the data the material list command already holds, without sending a new
		// request.
		endConnect();
	}

	/// <summary>
	/// 読み込みを開始する.
	/// </summary>
	public void startConnect()
	{
		// Pages hold 100 entries, so page 2 requests entries starting at offset 200.
		int startid = _select_page * 100;
		_cmd = NetworkManager.instance.getNwMaterialList();
		((NwCmdBase)_cmd).setCallBack(endConnect, (NetworkManager.NetworkError err) => {return;});
		((NwMaterialList)_cmd).execCmd(100, startid);
	}
	
	
	///-------------------------------------PRIVATE_METHOD-------------------------------------///
	
	/// <summary>
	/// 接続終了時に呼ばれる.
	/// </summary>
	public void endConnect()
	{
		_cmd = NetworkManager.instance.getNwMaterialList();
		
		_is_connected = true;
		
		createData();
		createList();
	}
	
	/// <summary>
	/// データを生成
	/// </summary>
	public void createData()
	{
		// A null result leaves the previous list in place; otherwise the list is replaced
		// entirely.
		NwSDataMaterial[] data_array = _cmd.getData();
		if (data_array == null) {
			return;
		}
		
		int data_num = data_array.Length;

		// 一旦リストクリア
		_material_data_list.Clear();
		for( int count=0; count < data_num; count++ )
		{
			_material_data_list.Add(data_array[count]);
		}		
	}
	
	/// <summary>
	/// 実際のマテリアルリストを生成する.
	/// </summary>
	public void createList()
	{
		scroll_list.clearList();
		NwMaterialConfig.sort(ref _material_data_list, (NwMaterialConfig.MaterialSortMode)CurSortIndex);
		
		int data_num = _material_data_list.Count;
		List<LHScrollItem> item_list = new List<LHScrollItem>();
		Vector2 item_size = new Vector2(80, 70);
		// 選択ウィンドウ横幅と画像3つの長さから隙間サイズを取り出す
		material_width_space = (scroll_list.viewable_area.x - (item_size.x * material_width_num)) / (material_width_num - 1);
		
		int create_cnt = 0;
		var cur_filter = (NwMaterialConfig.CategoryKind)CurFilterIndex;
		for( int count=0; count < data_num; count++ )
		{
			// フィルタリング判定
			if (cur_filter != NwMaterialConfig.CategoryKind.NONE) {
				if (_material_data_list[count].kind != cur_filter) {
					continue;
				}
			}

			// create_cnt counts only shown items, so filtered items pack into rows with no holes,
			// and a new row object starts every third item.
			if(create_cnt % material_width_num == 0) {
				// 1行分の枠管理 
				GameObject obj = new GameObject();
				item_list.Add(obj.AddComponent<LHScrollItem>());
			}
			
			// 1行分の配置.
			int container_cnt = create_cnt / material_width_num;
			GameObject container = Instantiate(material_item) as GameObject;

			// マテリアル情報を親から引き継ぐ
			container.transform.parent = item_list[container_cnt].transform;
			// 配置
			container.transform.localPosition = new Vector3((item_size.x + material_width_space) * (create_cnt % material_width_num), 0, 0);

			// 各ビットをコントローラにセットする
			container.GetComponent<InventoryMaterialContainer>().setData(_material_data_list[count], touchItem);
			create_cnt++;
		}
		
		// 管理枠を生成
		int num = item_list.Count;
		for (int i = 0; i < num; i++) {
			// Each row is as wide as the visible area and as tall as one item.
			item_list[i].item_size = new Vector2(scroll_list.viewable_area.x, item_size.y);
			scroll_list.addItem(item_list[i]);
		}
		
		/// ヘッダー情報さしかえ
		NwSDataViewer nwViewer = _cmd.getViewer();
		if (nwViewer != null) {
			header.Money = nwViewer.gold.ToString();
		}
		
		// ページング情報を更新する.
		mat_controll.updateData(_select_page);
	}
	
	/// <summary>
	/// テキスト選択時
	/// </summary>
	public void touchItem(NwSDataMaterial data)
	{
		// 表示オブジェクト生成
		InventoryMaterialDetailWindow obj = Instantiate(this.material_detail_window) as InventoryMaterialDetailWindow;
		// 都度データをセットする
		obj.setData(data);
		obj.setMainScr(this);
		obj.setEndCallBack(this.gameObject, "endMaterialWindow");
		
		// Scrolling stays off until the window calls endMaterialWindow by name on this object.
		scroll_list.is_enabled = false;
		obj.inAnim();
		
		GlobalHelper.SetLayerRecursively(obj.gameObject, "Top");
	}
	
	/// <summary>
	/// マテリアル閲覧ウィンドウ終了
	/// </summary>
	void endMaterialWindow()
	{
		scroll_list.is_enabled = true;
	}
	
	
	///-------------------------------------PUSH_METHOD-------------------------------------///
	
	/// <summary>
	/// 中心部分をタッチしたとき
	/// </summary>
	void pushCenter()
	{
		int max_page = mat_controll.sel_page_max;
		string[] names = new string[max_page];
		scroll_list.is_enabled = false;
		for (int i = 0; i < max_page; ++i) {
			names[i] = (i + 1).ToString();
		}
		// Page labels are 1-based while the selected index passed back is 0-based.
		DropAndBoxManager.instance.setItems(names, selectPagingDel, _select_page);
	}
	
	/// <summary>
	/// ドロップダウン選択完了時のデリゲート
	/// </summary>
	private void selectPagingDel(int selected_id)
	{
		// Scrolling is restored even when the same page is picked and no request is sent.
		scroll_list.is_enabled = true;
		//クリックしたページ数が同じなら処理をスルー
		if (selected_id == _select_page)
			return;
		
		_select_page = selected_id;
		mat_controll.setCenterBtnText(_select_page);
		
		startConnect();
	}
	
	/// <summary>
	/// 左側をタッチしたとき
	/// </summary>
	void pushLeft()
	{
		// Relies on setCenterBtnText, which enables the left button only while the page is above
		// 0.
		_select_page--;
		mat_controll.setCenterBtnText(_select_page);
		
		startConnect();
	}
	
	/// <summary>
	/// 右側をタッチしたとき
	/// </summary>
	void pushRight()
	{
		// Likewise, the right button is active only below the last page.
		_select_page++;
		mat_controll.setCenterBtnText(_select_page);
		
		startConnect();
	}
}
