/*
 * Controls the paging bar for the storage list. It shows the item count and a "page n of max"
 * label, enables the left and right buttons according to the current page, and forwards button
 * taps to the callbacks given to setData. The page count comes from NwStorageList.items_max, using
 * pages of 100.
 */
using UnityEngine;

public class StorageControll : MonoBehaviour
{
	public delegate void SelectPagingDel(int selectid);
	
	DefaultCallback _push_page_del;
	DefaultCallback _push_left_del;
	DefaultCallback _push_right_del;

	SelectPagingDel _sel_page_del;
	int _max_page;
	
	public LHButton left_btn;
	public LHButton right_btn;
	public SpriteText count_txt;
	public LHText btn_txt;
	
	public int sel_page_max { get { return _max_page; } }
	
	public void setData(DefaultCallback page_del, DefaultCallback l_del, DefaultCallback r_del)
	{
		_push_page_del = page_del;
		_push_left_del = l_del;
		_push_right_del = r_del;
		updateData(0);
	}
	
	public void updateData(int now_page)
	{
		NwStorageList cmd = NetworkManager.instance.getNwStorageList();
		
		// Rounds up items_max/100. For example, 250 gives 249/100+1 = 3, 100 gives 1, and 0 gives
		// 0+1 = 1 because C# division truncates -1/100 to 0.
		_max_page = ( cmd.items_max - 1 ) / 100 + 1;
		count_txt.Text = string.Format(TextManager.getText("storage_count_text"),cmd.total_results,cmd.items_max);
		btn_txt.setTextValue(string.Format(TextManager.getText("storage_page_text"),(now_page+1),_max_page));
	}
	
	//タップの中央
	public void setCenterBtnText(int page)
	{
		btn_txt.setTextValue(string.Format(TextManager.getText("storage_page_text"),(page+1),_max_page));
		// Left is enabled from the second page, and right until index _max_page-1; with 3 pages,
		// page index 2 hides right.
		left_btn.setActive((page>0));
		right_btn.setActive((page<(_max_page-1)));
	}
	
	void pushPaging()
	{
		_push_page_del();
	}
	
	void pushLeft()
	{
		_push_left_del();
	}
	
	void pushRight()
	{
		_push_right_del();
	}
}
