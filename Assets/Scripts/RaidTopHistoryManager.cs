/*
 * History popup. show fills the scroll list from the raid enemy log already held by the network
 * module, using one cloned row per entry, and then plays the open animation. Closing waits for the
 * close animation to finish before deactivating the object.
 */
using UnityEngine;
using System.Collections;

public class RaidTopHistoryManager : MonoBehaviour {
	
	//PUBLIC==========
	//アニメ
	public Animation window_anim;
	//スクロールリスト;
	public LHScrollList scroll_list;
	//ベースアイテム
	public RaidTopHistoryItem history_item;

	
	//ウィンドウ開く
	public void show() {
		//セットデータ;
		_setData();
		//アニメ再生;
		window_anim.Play("OpenWindow");
	}

	//セットデータ
	private void _setData() {
		//通信モジュールからログデータ取得;
		NwDataRaidEnemyLog[] enemy_log = NetworkManager.instance.getNwRaidEnemyLog().getData();
		// When the log is null the list is not cleared, so rows from an earlier opening stay in
		// place.
		if (enemy_log != null) {
			int max = enemy_log.Length;
			//リストクリア;
			scroll_list.clearList();
			for (int i = 0; i < max; i++) {
				RaidTopHistoryItem item = Instantiate(history_item) as RaidTopHistoryItem;
				//アイテムにデータセット;
				item.setData(enemy_log[i]);
				//スクロールリストにアイテムセット;
				scroll_list.addItem(item.item);
			}
		}
	}
	
	//閉じる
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
