/*
 * Fills a local popup with one scroll-list row for each treasure across all received raid results,
 * then sets the count label and the caution text and moves the whole object onto the LocalPopUp
 * layer.
 */
using UnityEngine;

public class AllReceiveResultWindow : LocalPopupWindowBase
{
	// オブジェクト
	public UIScrollList scroll_list;
	public RaidListAllReceiveItem list_item;
	public SpriteText label_text;
	public SpriteText example_text;
	
	public void setData (NwDataRaidAllRecive[] data)
	{
		for (int i = 0; i < data.Length; i++) {
			
			setItem (data [i].treasures);
		}
		
		// The label counts result entries (data.Length), not treasure rows; e.g. 3 results holding
		// 5 treasures in total shows 3.
		label_text.Text  = string.Format (TextManager.getText ("raid_list_all_receive_example"),data.Length);
		
		example_text.Text =  TextManager.getText ("raid_list_all_receive_coution");
	
		// レイヤーの設定
		GlobalHelper.SetLayerRecursively (gameObject, "LocalPopUp");
	}
	
	private void setItem (NwSDataRaidAllReceive [] data)
	{
		for (int i = 0; i < data.Length; i ++) {
			
			RaidListAllReceiveItem item = Instantiate (list_item) as RaidListAllReceiveItem;
			item.setData (data [i]);
			
			// レイヤーの設定
			GlobalHelper.SetLayerRecursively (item.gameObject, "LocalPopUp");
			
			scroll_list.AddItem (item.item);
		}
	}
}
