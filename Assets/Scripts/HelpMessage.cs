/*
 * Runs a paged message window. open or openTutorial stores the pages and a completion callback,
 * and _openWindow plays the open animation after a delay. _setMessage then types out one page at a
 * time. cb_pushNext first completes a page that is still being typed, then advances to the next
 * page. After the last page it plays the close animation, calls the callback and destroys the
 * object. _cur_id is the index of the next page to show, and _is_skip is true only while a page is
 * being typed.
 */
using UnityEngine;
using System.Collections;

public class HelpMessage : MonoBehaviour {
	private DefaultCallback _delegate;		// 終了時のコールバック

	public Animation anim;					// アニメーション
	
	public LHSimpleSprite chara_sprite;		// キャラクターのスプライト
	public LHSpriteManager message_board;	// メッセージ板のスプライト
	public SpriteText message_text;		// 出力用のテキストコンポーネント
	public LHButton close_button;			// ウィンドウを閉じるボタン

	public float message_speed_time;	// メッセージの表示速度
	public float line_speed_time;		// 改行文字表示の停止速度

	////////////////////////////////////////////////////////////

	private string[] _messages;		// 表示するメッセージ
	private int _cur_id;			// 現在のメッセージ番号
	private bool _is_skip;			// スキップ判定

	////////////////////////////////////////////////////////////

	public void Awake() {
		chara_sprite.renderer.enabled = false;
		message_board.renderer.enabled = false;
		message_text.renderer.enabled = false;
		message_text.Text = string.Empty;

		close_button.setActive(false);
	}

	// ウィンドウを開く
	public void open(string[] messages, float delayTime = 0, DefaultCallback del = null) {
		// メッセージを格納
		_messages  = messages;
		_delegate  = del;

		// アニメーションを起動
		StartCoroutine(_openWindow(delayTime));
	}
	
	// チュートリアル中のウィンドウを開く
	public void openTutorial(float delayTime = 0, DefaultCallback del = null) {
		// メッセージを格納
		_messages  = TutorialManager.instance.getMessage();
		_delegate  = del;
		
		// Increments the tutorial's static message counter after this window has read its
		// messages.
		TutorialManager.cur_msg_id ++;
		
		// アニメーションを起動
		StartCoroutine(_openWindow(delayTime));
	}
	
	// 開くアニメーション
	private IEnumerator _openWindow (float delayTime = 0) {
		yield return new WaitForSeconds (delayTime);

		anim.Play("OpenMessage");
		while(anim.isPlaying) {
			yield return 0;
		}
		StartCoroutine(_setMessage());

		close_button.setActive(true);
	}

	// メッセージのセット
	private IEnumerator _setMessage() {
		// The post-increment shows page _cur_id and leaves it pointing at the next page, which
		// cb_pushNext compares with the page count.
		string message = _messages[this._cur_id++];
		int messageLength = message.Length;
		int curLength = 0;
		
		_is_skip = true;


		if(this.message_speed_time > 0) {
			// When cb_pushNext clears _is_skip, this loop ends at its next check and the full text
			// is set below.
			while (curLength < messageLength && _is_skip) {
				string nextString = message.Substring(curLength, 1);
				
				if (nextString == "[") { // カラーコードだったら10文字飛ばす(交互の色に関係なく)
					// Text starting at '[' is revealed 10 characters at once, so the tag appears
					// in a single step.
					curLength += 10;
				}
				else {
					curLength ++;
				}
				
				if (nextString == "\n") {
					yield return new WaitForSeconds (this.line_speed_time);
				}
				else {
					yield return new WaitForSeconds (this.message_speed_time);
				}
				
				this.message_text.Text = message.Substring(0, curLength);
			}
		}
		
		_is_skip        = false;
		this.message_text.Text = message;
	}

	
	// 次のページに遷移するときのコールバック
	protected void cb_pushNext() {
		// テキストのセット
		if (_is_skip) {
			_is_skip = false;
		}
		else if (_messages.Length > this._cur_id) {
			StartCoroutine(_setMessage());
		}
		else {
			// ウィンドウのクローズ
			close_button.setActive(false);
			StartCoroutine(_closeWindow());
		}
	}

	
	// ウィンドウを閉じる
	private IEnumerator _closeWindow() {
		// アニメーションを起動
		anim.Play("CloseMessage");
		while(anim.isPlaying) {
			yield return 0;
		}
		
		// 終了メソッドを呼ぶ
		if (_delegate != null) {
			_delegate();
		}
		
		// ヘルプを消滅させる
		Destroy (gameObject);
	}
}
