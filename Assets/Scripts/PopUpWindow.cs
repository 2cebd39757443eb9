/*
 * Confirmation popup. setSize sizes the frame and both buttons. init sets the text and wires
 * either a single OK button or a yes/no pair, depending on whether a negative callback is given.
 * CloseWindow disables the colliders, plays the close animation and then calls the supplied
 * callback. Button positions are computed from _window_size and _button_size, which are zero until
 * setSize runs, so setSize should come before init.
 */
using UnityEngine;
using System.Collections;

public class PopUpWindow : MonoBehaviour {

	public LHSpriteManager window;				// 枠のスプライト
	public GameObject positive_obj;				// 肯定ボタンのGameObject
	public GameObject positive_collider;		// Positiveボタンのコライダー
	public GameObject negative_obj;				// 否定ボタンのGameObject
	public GameObject negative_collider;		// Negativeボタンのコライダー
	public SpriteText popup_text;			// ウィンドウ内のメッセージ

	////////////////////////////////////////////////////////////

	// デフォルトサイズ
	public Vector2 default_window_size	= new Vector2(300,200);
	public Vector2 default_button_size	= new Vector2(100,50);

	// 値
	private Vector2 _window_size 		= Vector2.zero;
	private Vector2 _button_size 		= Vector2.zero;
	public Vector2 button_pos_offset 	= new Vector2(10, 10);


	////////////////////////////////////////////////////////////////

	// サイズのセット
	public void setSize(Vector2 windowSize = new Vector2(), Vector2 buttonSize = new Vector2()){

		// A zero vector, which is the parameter default, selects the inspector defaults. For
		// example, setSize() gives a 300x200 window with 100x50 buttons unless those fields were
		// changed.
		_window_size = (windowSize == Vector2.zero ? default_window_size : windowSize);
		_button_size = (buttonSize == Vector2.zero ? default_button_size : buttonSize);
		
		// 枠のサイズを設定
		window.SetSlicedSize(this._window_size.x, this._window_size.y);
		// ボタンのサイズ(2つ共通ととする。)
		setButtonSize(this._button_size);
		
		// Text wraps at 90% of the window width, for example at 270 for a 300-wide window.
		popup_text.maxWidth = this._window_size.x * 0.9f;
	}

	// 規定値での初期化
	public void init(string mainText, LHButton.PushDelegate cb_pos, LHButton.PushDelegate cb_neg = null){
		// テキストセット
		this.popup_text.Text = mainText;
		// 必要な要素を移動、不必要な要素を削除
		if (cb_neg == null) {
			setSingleButton();
		} else {
			setDoubleButton();
		}
		
		// 当たり判定の有効化
		this.positive_collider.collider.enabled = true;
		this.negative_collider.collider.enabled = true;
		// コールバックのセット
		this.positive_obj.GetComponent<LHButton>().setPushDelegate(cb_pos);
		if(cb_neg != null) {
			this.negative_obj.GetComponent<LHButton>().setPushDelegate(cb_neg);
		}
	}


	// ダブルボタン時のセット
	private void setDoubleButton(){
		// ボタン座標セット
		setButtonOffset(button_pos_offset);

		// テキストセット
		setButtonText(TextManager.getText("common_button_yes"), TextManager.getText("common_button_no"));
	}


	// オフセットのセットと座標の更新
	//　　必ずダブルボタン前提
	public void setButtonOffset(Vector2 offset){
		Vector3 popPos = this.transform.position;
		this.button_pos_offset = offset;

		// ボタンの位置を再設定
		this.positive_obj.transform.position = new Vector3(popPos.x - _button_size.x*0.5f - button_pos_offset.x, calcButtonYPos(), this.positive_obj.transform.position.z);
		this.negative_obj.transform.position = new Vector3(popPos.x + _button_size.x*0.5f + button_pos_offset.x, calcButtonYPos(), this.negative_obj.transform.position.z);
	}

	// 単ボタン時のセット
	private void setSingleButton(){
		// ボタン座標セット
		Vector3 popPos = this.transform.position;

		this.positive_obj.transform.position = new Vector3(popPos.x, calcButtonYPos(), this.positive_obj.transform.position.z);

		// テキストセット
		setButtonText(TextManager.getText("common_button_ok"), null);
		// もう片方のボタンを消す
		if(this.negative_obj != null) {
			Destroy(this.negative_obj);
		}
	}

	// ボタンのy座標位置の算出
	private float calcButtonYPos(){
		float num;
		num  = this.transform.position.y; 
		// Puts the button's bottom edge on the window's bottom edge, then raises it by offset.y.
		// With a 200-high window, 50-high buttons, offset 10 and y = 0, the result is -100 + 25 +
		// 10 = -65.
		num -= _window_size.y / 2;
		num += _button_size.y / 2;
		num += button_pos_offset.y;

		return num;
	}
	
	// テキストのセット
	public void setButtonText(string posText, string negText = null)
	{
		this.positive_obj.GetComponent<LHText>().setTextValue(posText);
		if(!string.IsNullOrEmpty(negText)) {
			this.negative_obj.GetComponent<LHText>().setTextValue(negText);
		}
	}
	
	// ボタンサイズのセット
	public void setButtonSize(Vector2 size)
	{
		this._button_size = size;
		this.positive_obj.GetComponent<LHCommonButton>().SetSize(this._button_size.x, this._button_size.y);
		// Unity reports a destroyed object as null, so once the single-button layout has destroyed
		// negative_obj, it is skipped here.
		if(this.negative_obj != null) {
			this.negative_obj.GetComponent<LHCommonButton>().SetSize(this._button_size.x, this._button_size.y);
		}
	}
	
	// テキストサイズのセット
	public void setTextSize(float size){
		this.popup_text.SetCharacterSize(size);
	}


	// ウィンドウを閉じる
	public void CloseWindow(DefaultCallback endCallback)
	{
		StartCoroutine(_CloseWindow(endCallback));
	}
	
	private IEnumerator _CloseWindow(DefaultCallback endCallback)
	{
		// The colliders are disabled first, so no button press registers during the close
		// animation.
		this.positive_collider.collider.enabled = false;
		if (negative_obj != null) {
			this.negative_collider.collider.enabled = false;
		}

		// 終了アニメーション起動
		this.window.animation.Play("CloseWindow");
		while (this.window.animation.isPlaying) {
			yield return 0;
		}

		// デストロイ処理を呼ぶ
		endCallback();
	}
}
