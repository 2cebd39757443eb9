/*
 * Builds a scrollable single-choice list. setItems clones base_item for each non-empty string into
 * the scroll list and marks the initial choice. Each clone's button reports taps to cb_pushItem,
 * which moves the check mark. cb_finished hands the chosen index to the delegate and destroys the
 * list. Button ids equal array indexes, so _created_items is indexed directly by the tapped
 * button's id.
 */
using UnityEngine;

public class DropAndBox : MonoBehaviour {
	public UIScrollList scroll_list;	// スクロールリストオブジェクト
	public DropItem base_item;  		// リスト内の項目

	////////////////////////////////////////////////////////////
	
	private DropItem[] _created_items;	// 生成したDropItem

	private int _list_num;			// リスト要素数
	private int _selected;			// 選択者
	private DropAndBoxDelegate _del;	// デリゲート

	////////////////////////////////////////////////////////////

	// リスト内容のセット
	public void setItems(string[] itemStrs, DropAndBoxDelegate del, int selected = 0) {
		// メッセージを格納
		_del       = del;
		_selected  = selected;
		
		scroll_list.ClearList(true);
		
		// リストを生成
        _list_num = itemStrs.Length;
        _created_items = new DropItem[_list_num];
		for (int i = 0; i < _list_num; i++)
        {
			// An empty string leaves a null slot but still uses up its index, so later items keep
			// ids that match their position in itemStrs.
			if(string.IsNullOrEmpty(itemStrs[i])){
				continue;
			}
			
			// 生成
			_created_items[i] = Instantiate (this.base_item) as DropItem;
			_created_items[i].setData(itemStrs[i], i, this.cb_pushItem);
			_created_items[i].setSelected(false);
			scroll_list.AddItem(_created_items[i].item_container);
		}
		
		scroll_list.ScrollToItem(_selected, 0);
		_created_items[_selected].setSelected(true);
	}
	
	// 項目タップ時の更新
	protected void cb_pushItem (LHButton button) {
		_selected = button.id;
		for (int i = 0; i < _list_num; i++) {
			if (_created_items[i] == null) {
				continue;
			}
			_created_items[i].setSelected(false);
		}
	
		_created_items[_selected].setSelected(true);
	}
	
	// 終了
	protected void cb_finished () {
		_del(_selected);
		Destroy (gameObject);
	}
}
