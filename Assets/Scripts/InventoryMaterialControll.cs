using UnityEngine;

public class InventoryMaterialControll : MonoBehaviour {
	/// <summary>
	/// 現在選択してるページ最大数.
	/// </summary>
	/// <value>The sel page max.</value>
	public int sel_page_max { get; private set; }

	// ページング選択UIのイベント登録用デリゲート
	public delegate void SelectPagingDel (int selectid);
	private SelectPagingDel _sel_page_del;
	private DefaultCallback _push_page_del;
	private DefaultCallback _push_left_del;
	private DefaultCallback _push_right_del;

	// ボタン類
	public LHButton left_btn;
	public LHButton right_btn;
	public SpriteText count_txt;
	public LHText btn_txt;

	/// <summary>
	/// データの各委譲先を設定.
	/// </summary>
	/// <param name="page_del">Page_del.</param>
	/// <param name="l_del">L_del.</param>
	/// <param name="r_del">R_del.</param>
	public void setData(DefaultCallback page_del, 
		                DefaultCallback l_del, 
		                DefaultCallback r_del)
	{
		_push_page_del = page_del;
		_push_left_del = l_del;
		_push_right_del = r_del;
		// Always starts on the first page.
		updateData(0);
	}

	/// <summary>
	/// ページ情報を更新する.
	/// </summary>
	/// <param name="now_page">Now_page.</param>
	public void updateData(int now_page)
	{
		// ページング情報を更新する
		NwMaterialList nwML = NetworkManager.instance.getNwMaterialList();
		// 100 items per page, rounded up: 0–100 give 1 page, 101 gives 2, 250 gives 3. With 0
		// items, -1/100 truncates to 0, so there is still 1 page.
		sel_page_max = ((nwML.total_results - 1) / 100) + 1;	// ページMAX数
		
		// 枚数テキスト部分を更新
		count_txt.Text = string.Format(TextManager.getText("storage_count_text"), nwML.total_results, nwML.total_results);
		// ページテキスト部分を更新
		btn_txt.setTextValue(string.Format(TextManager.getText("storage_page_text"), now_page + 1, sel_page_max));
		
		// ボタンの有効・無効情報を更新.
		setCenterBtnText(now_page);
	}

	/// <summary>
	/// ページボタンの文章を修正する.
	/// </summary>
	/// <param name="page">ページ番号.</param>
	public void setCenterBtnText(int page)
	{
		btn_txt.setTextValue(string.Format(TextManager.getText("storage_page_text"), page + 1, sel_page_max));
		// Each arrow is active only if the neighbouring page exists, so a single page disables
		// both arrows.
		left_btn.setActive(page > 0);
		right_btn.setActive((page < sel_page_max - 1));
	}
	
	/// <summary>
	/// UI上の「ページボタン」タップ.
	/// </summary>
	void pushPaging()
	{
		_push_page_del();
	}

	/// <summary>
	/// UI上の「左矢印ボタン」タップ.
	/// </summary>
	void pushLeft()
	{
		_push_left_del();
	}

	/// <summary>
	/// UI上の「右矢印ボタン」タップ.
	/// </summary>
	void pushRight()
	{
		_push_right_del();
	}
}
