/*
 * Shows the quest clear sequence. Once GameController is ready the clear animation plays. When it
 * ends, the first treasure from the boss action result is shown in the item window; if there are
 * no treasures, cb_pushClose runs directly. cb_pushClose then does one of three things: it goes to
 * AreaMap, it plays a story and reports it finished before going there, or, while the tutorial is
 * still running, it starts the QUEST_3 tutorial.
 */
using UnityEngine;
using System.Collections;

public class QuestClearManager : MonoBehaviour {
	
	public  AnimSceneLogic  clear_anim;
	public  GetItemWindow   get_item_window;
	public GameObject touch_hand;						// チュートリアル用の指
	public Vector3 touch_hand_pos;						// 指の場所
	public StoryMsg story_prefs;	//ストーリーのプレハブ

	private GameObject _paremt;

	public void Awake() {
		// Hidden in Awake so the item window is not seen while the clear animation runs.
		get_item_window.gameObject.SetActive(false);
	}

	public IEnumerator Start() {
		while( !GameController.is_ready ){ yield return 0; }
		// The found object is hidden later, just before a story opens.
		_paremt = GameObject.Find("Raid");
		clear_anim.setCallback( _endClearAnim );
		clear_anim.startAnimations();
		SoundManager.instance.playJingle( SoundManager.SeType._VOICE_QUEST_CLEAR );
	}

	// クエストクリア演出終了
	private void _endClearAnim() {
		var boss_action = NetworkManager.instance.getNwQuestBossAction();
		var data = boss_action.getData();

		if( data.user.treasures != null ) {
			get_item_window.gameObject.SetActive( true );
			// Only the first treasure is shown, and closing the window calls cb_pushClose.
			get_item_window.setData( data.user.treasures[0], cb_pushClose );

			SoundManager.instance.playSe( SoundManager.SeType.QuestGetItem);
			TutorialManager.instance.checkMsg(32, 0.5f, _setTouchHand);
		} else {
			// ストーリーがあればここで出す
			cb_pushClose();
		}


	}
	// 最終ページの終了
	private void cb_pushClose() {
		if( TutorialManager.isEnd()){
			NwQuestBossFinish quest_finish_cmd = NetworkManager.instance.getNwQuestBossFinish();
			var quest_finish_data = quest_finish_cmd.getData();

			if( quest_finish_data.story_play_flag == false ) {
				_forwardAreaMap();
			} else {
				// 話があれば話を重ね、 事後処理のあと、 エリアマップへ進む 
				// ここの処理は、 クエスト取得物に対して コールバック使用するものの再利用となる
				NwStoryData cmd_story_data = NetworkManager.instance.getNwStoryData();
				cmd_story_data.setCallBack(
					delegate() {
						LoadEffectManager.instance.create( delegate() {
							// これ以上のモーダル終了
							get_item_window.gameObject.SetActive( false );

							// クエストクリア演出終了
							clear_anim.gameObject.SetActive( false );

							_paremt.SetActive(false);

							var msg = Instantiate( story_prefs ) as StoryMsg;
							msg.open(
								cmd_story_data.getData(),
								delegate() {

									_startStoryFinishConnect( 
										quest_finish_data.sub_area_id 
									);

								}
							);
						},-1);

					},
					( NetworkManager.NetworkError err ) => {
						// On any story request error cb_pushClose runs again. It re-reads the
						// finish data and resends the request, with no retry limit.
						cb_pushClose();
					}
				);
				cmd_story_data.execCmd( 
					quest_finish_data.sub_area_id,
					true
				);
			}
		}else{
			TutorialManager.instance.StartScene(TutorialType.QUEST_3);
		}

	}

	private void _startStoryFinishConnect( long sub_ara_id ) 
	{
		NwStoryFinish cmd_story_finish = NetworkManager.instance.getNwStoryFinish();

		cmd_story_finish.setCallBack(
			delegate() {
				_forwardAreaMap();
			},
			delegate( NetworkManager.NetworkError err ) {
				// Any error resends the finish request for the same sub area, repeating until it
				// succeeds.
				_startStoryFinishConnect( sub_ara_id );
				return;
			}
		);
		cmd_story_finish.execCmd( sub_ara_id, true );
	}

	private void _forwardAreaMap() {
		NwQuestConfig.is_area_select = true;
		SceneManager.instance.startTopConnect("AreaMap", true);
	}

	private void _setTouchHand(){
		GameObject hand = Instantiate(touch_hand) as GameObject;
		// Parenting to the item window makes touch_hand_pos a position relative to that window.
		hand.transform.parent = get_item_window.transform;
		hand.transform.localPosition = touch_hand_pos;
	}
}
