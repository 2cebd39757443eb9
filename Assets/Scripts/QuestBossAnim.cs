/*
 * Plays the boss warning intro. The three warning strips scroll every frame and wrap around. The
 * warning frame stays hidden for wait_for_text_time and then appears. After a further
 * wait_for_scene_change_time the code moves on to the quest boss scene, or, while the tutorial is
 * running, to the matching tutorial boss scene. Start sets all warning texts before it starts
 * _play, after waiting for GameController to be ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestBossAnim : MonoBehaviour {
	public LHSpriteManager[] beep_marks;
	public SpriteText[]      warning_top_texts;
	public SpriteText[]      warning_under_texts;
	public SpriteText[]      text_warnings;
	public GameObject        warning_frame;
	public LHSpriteManager   black_board;

	public float wait_for_text_time;		// 点滅を開始する時間
	public float wait_for_scene_change_time;// シーンを切り替える時間

	public float beep_move_per_seconds;
	public float text_top_move_per_seconds;
	public float text_under_move_per_seconds;

	public float beep_size_x;
	public float text_size_x;

	public IEnumerator Start() {
		while( !GameController.is_ready ){ yield return 0; }

		foreach( var text in text_warnings ){
			text.Text = TextManager.getText( "quest_boss_beep_text" );
		}
		foreach( var text in warning_top_texts ){
			text.Text = TextManager.getText( "quest_boss_warning_text" );
		}
		foreach( var text in warning_under_texts ){
			text.Text = TextManager.getText( "quest_boss_warning_text" );
		}
		StartCoroutine( _play() );
	}


	// ハザードスクロール
	public void Update() {
		float move_dist = text_top_move_per_seconds * Time.deltaTime;
		foreach( var top_text in warning_top_texts ){
			var pos = top_text.transform.localPosition;
			pos.x += move_dist;
			// Top texts expect a positive speed and wrap once they pass x 320. With text_size_x
			// 200 and four texts, x 330 jumps back by 800 to -470, behind the others.
			if( pos.x > 320 ) {
				pos.x -= text_size_x * warning_top_texts.Length;
			}
			top_text.transform.localPosition = pos;
		}

		move_dist = text_under_move_per_seconds * Time.deltaTime;
		foreach( var under_text in warning_under_texts ){
			var pos = under_text.transform.localPosition;
			pos.x += move_dist;
			// Under texts and beep marks expect a negative speed. They wrap once fully past their
			// own width on the left, jumping forward by the strip's total length.
			if( pos.x < -text_size_x ) {
				pos.x += text_size_x * warning_under_texts.Length;
			}
			under_text.transform.localPosition = pos;
		}

		move_dist = beep_move_per_seconds * Time.deltaTime;
		foreach( var beep in beep_marks ){
			var pos = beep.transform.localPosition;
			pos.x = pos.x + move_dist;		
			if( pos.x < -beep_size_x ) {
				pos.x += beep_size_x * beep_marks.Length;
			}
			beep.transform.localPosition = pos;
		}
	}


	IEnumerator _play() {
		// かためてコンポーネント探すの
		Component[] renders = warning_frame.GetComponentsInChildren( typeof( Renderer ) );
		foreach( Renderer render in renders ){
			render.enabled = false;
		}
		yield return new WaitForSeconds( wait_for_text_time );
		// The same renderer array collected before the wait is re-enabled, so renderers added
		// under warning_frame in the meantime are not touched.
		foreach( Renderer render in renders ){
			render.enabled = true;
		}

		yield return new WaitForSeconds( wait_for_scene_change_time );

		if( TutorialManager.isEnd()) {
			LoadEffectManager.instance.create( 
				delegate(){
				SceneManager.instance.loadAsync( "QuestBoss", string.Empty, string.Empty, true, false );
			}
			);
		}else{
			// Only QUEST_1 and QUEST_2 map to a boss tutorial scene; other tutorial types start no
			// transition here.
			if(TutorialManager.curTutorialType == TutorialType.QUEST_1){
				TutorialManager.instance.StartScene(TutorialType.QUEST_BOSS_1);
			}else if(TutorialManager.curTutorialType == TutorialType.QUEST_2) {
				TutorialManager.instance.StartScene(TutorialType.QUEST_BOSS_2);
			}
		}
	}



}
