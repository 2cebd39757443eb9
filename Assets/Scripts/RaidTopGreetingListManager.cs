/*
 * Popup listing the users who greeted. setList clears the scroll list and sets the title, then
 * clones the base row for each user, fills it and adds its scroll item. After that it plays the
 * open animation. Closing plays the close animation and deactivates the object once that animation
 * stops.
 */
using UnityEngine;
using System.Collections;

public class RaidTopGreetingListManager : MonoBehaviour {
	
	//PUBLIC==========
	//ScrollList
	public LHScrollList scroll_list;
	//アニメーション
	public Animation window_anim;
	//タイトル
	public SpriteText title_text;
	//ベース
	public RaidTopGreetingItem base_item;

	//外部委託データをセット
	public void setList (NwSDataUser[] users, string titleMessage) {
		//リストクリア;
		scroll_list.clearList();
		//タイトルセット
		title_text.Text = titleMessage;
		// A null array leaves the list empty, but the window still opens.
		if(users != null) {
			int max = users.Length;
			//スクロールリストに、挨拶したユーザー情報を追加;
			for(int i = 0; i < max; i++){
				RaidTopGreetingItem item = Instantiate(base_item) as RaidTopGreetingItem;
				item.setData(users[i]);
				scroll_list.addItem(item.item);
			}
		}
		//アニメ再生;
		window_anim.Play("OpenWindow");
	}
	
	//閉じるボタン
	protected void cb_pushClose() {
		StartCoroutine(_closeHistory());
	}

	//閉じる
	private IEnumerator _closeHistory() {
		//閉じるアニメーション再生;
		window_anim.Play("CloseWindow");
		//停止したら初期化;
		while (window_anim.isPlaying) {
			yield return 0;
		}
		//自身のゲームオブジェクトを非表示;
		gameObject.SetActive(false);
	}
}
