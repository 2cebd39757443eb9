/*
 * Turns raw input into gesture messages sent to targetObject by method name. Update polls the
 * active touches each frame while touch is globally enabled and the state is not NONE. It
 * dispatches by finger count to updateTouchZero, updateTouchOne, updateTouchTwo or
 * updateTouchMultiple, which move _curr_state and send touch, drag, tap, pinch and release. A tap
 * is sent on release only for a single-finger touch that never became multi-finger, never moved
 * past min_drag_distance and lasted less than one_touch_enabled_time. setBlock and setUnBlock nest
 * through _lock_count.
 */
using UnityEngine;

// ===============================================
// Touch関連の処理
// ===============================================
public class TouchManager : MonoBehaviour
{
	public enum TouchState {
		NONE        = 0,
		WAIT		= 1,
		TOUCH_ONE	= 2,
		TOUCH_TWO	= 3,
		TOUCH_MULTIPLE = 4,
	}

	////////////////////////////////////////////////////////////

	public TouchState init_state;		// 初期のTouch状態

	public float one_touch_enabled_time;// 一本指タップの猶予時間
	public float min_drag_distance;		// タップと見なされる距離
	
	public GameObject targetObject;		// Touch対象のGameObject


	private int _lock_count;			// ロックするカウント数
	
	////////////////////////////////////////////////////////////

	public static bool is_touch_enabled = true; // TouchReceiverをリセットするときにfalse

	private string _touch_method_name = "touch";	// Touch時に呼び出すメソッド名 (Vector3 touch pos)
	private string _tap_method_name  = "tap" ; 		// Tap時に呼び出すメソッド名 (Vector3 touch pos)
	private string _drag_method_name = "drag"; 		// Drag時に呼び出すメソッド名 (Vector3 diff pos)
	private string _pinch_method_name = "pinch";	// Pinch時に呼び出すメソッド名 (float diff distance)
	private string _release_method_name = "release";// Release時に呼び出すメソッド名
	
	private TouchState _curr_state { get; set; }// 現在のTouch状態

	private float _touch_one_time { get; set; }	// 一本指で触れた時間の計測
	private Vector2 _touch_one_pos { get; set; }// 一本指で触れた座標
	private float _touch_two_diff_dist { get; set; }	// 二本指のしょ画地の距離
	
	private bool _is_drag { get; set; }			// ドラッグ判定
	private bool _is_multi_touch { get; set; }	// マルチタッチされているかどうか
	
	////////////////////////////////////////////////////////////////


	
	////////////////////////////////////////////////////////////////
	// 初期化
	void Awake() {
		this._curr_state = this.init_state;
		
		this.init();
	}

	// 更新
	void Update() {
		if (!is_touch_enabled || this._curr_state == TouchState.NONE) {
			return;
		}
		
		if (this.targetObject == null) {
			return;
		}

		this.updateInputTouch();
	}

	
	// マウスの更新
	public void updateInputMouse() {
		switch (_curr_state) {
			case TouchState.WAIT:
				if (Input.GetMouseButtonDown(0)) {
					this.updateTouchOne(Input.mousePosition);
				}
				else if (Input.GetMouseButtonDown(1)) {
					// The right button stands in for a second finger. The pinch distance is the
					// cursor's distance from the screen origin, so (300, 400) gives 500.
					float diffDist = Mathf.Sqrt(Input.mousePosition.x * Input.mousePosition.x + Input.mousePosition.y * Input.mousePosition.y);
					this.updateTouchTwo(diffDist);
				}
				break;

			case TouchState.TOUCH_ONE:
				if (Input.GetMouseButtonUp(0)) {
					this.updateTouchZero();
				}
				else if (Input.GetMouseButtonDown(1)) {
					float diffDist = Mathf.Sqrt(Input.mousePosition.x * Input.mousePosition.x + Input.mousePosition.y * Input.mousePosition.y);
					this.updateTouchTwo(diffDist);
				}
				else {
					this.updateTouchOne(Input.mousePosition);
				}
				break;

			case TouchState.TOUCH_TWO:
				if (Input.GetMouseButtonUp(1)) {
					this.updateTouchZero();
				}
				else {
					float diffDist = Mathf.Sqrt(Input.mousePosition.x * Input.mousePosition.x + Input.mousePosition.y * Input.mousePosition.y);
					this.updateTouchTwo(diffDist);
				}
				break;

		}// switch

	}// public void updateInputMouse()

	
	// タッチの更新
	// Debugのマウスの入力制御とほとんど同じ
	public void updateInputTouch() {
		// 使用フィルタ
		int activeMax = 0;
		Vector2[] tmpPos = new Vector2[3];
		
		foreach (Touch t in Input.touches)
		{
			if(t.phase!=TouchPhase.Ended && t.phase!=TouchPhase.Canceled)
            {
				// Up to three fingers that have not ended or been cancelled are counted, and
				// tmpPos holds exactly three positions.
				tmpPos[activeMax] = t.position;
				activeMax++;
				if(activeMax>=3)
				{
					break;
				}
         	}
		}
		
		// 最大値でチェック
		switch(activeMax){
			case 0:
				updateTouchZero();
			break;
			case 1:
				updateTouchOne(tmpPos[0]);
			break;
			case 2:
				updateTouchTwo(tmpPos);
			break;
			case 3:
			case 4:
			case 5:
				updateTouchMultiple();
				break;
		}
	}


	////////////////////////////////////////////////////////////////

	// 初期化
	public void init() {
		this._touch_one_time = 0;
		this._is_multi_touch = false;
		this._is_drag = false;
	}

	// タッチ状態のオンオフ
	public void setEnabled(bool isEnabled) {
		// Sets the state directly to WAIT or NONE without sending a release message.
		this._curr_state = isEnabled ? TouchState.WAIT : TouchState.NONE;
	}
	
	// タッチを無効にする
	public void setBlock() {
		this.setEnabled(false);
		// Each setBlock needs a matching setUnBlock, and touch is re-enabled only when the count
		// returns to zero, so two blocks need two unblocks.
		_lock_count++;
	}

	// タッチを無効を解除する
	public void setUnBlock() {
		if (_lock_count > 0) {
			_lock_count--;
		}
		if (_lock_count <= 0) {
			this.setEnabled(true);
		}
	}
	
	
	// タッチを何もしていない場合のタッチ状態の更新
	public void updateTouchZero() {

		// In WAIT no touch is in progress, so there is nothing to release.
		if (this._curr_state == TouchState.WAIT) {
			return;
		}

		///////////////////////////////////////////////////
		
		// タッチされたかどうか
		if (this._curr_state == TouchState.TOUCH_ONE && 
		    !this._is_multi_touch &&
		    !this._is_drag &&
		     this._touch_one_time < one_touch_enabled_time) {
			
			this.targetObject.SendMessage(this._tap_method_name, this._touch_one_pos, SendMessageOptions.DontRequireReceiver);
		}
		
		this.targetObject.SendMessage(this._release_method_name, null, SendMessageOptions.DontRequireReceiver);
		
		this._curr_state = TouchState.WAIT;
		// init clears the timer and the multi-touch and drag flags, so the next touch starts
		// fresh.
		this.init();
		
	}

	// タッチを一本指で行った場合のタッチ状態の更新
	public void updateTouchOne(Vector2 touchPos) {

		// Once two or more fingers have been down, single-finger input is ignored until
		// updateTouchZero clears the flag.
		if (this._is_multi_touch) {
			return;
		}

		touchPos = GlobalHelper.FormatScreenSize(touchPos);

		if (this._curr_state == TouchState.WAIT) {
			this._curr_state = TouchState.TOUCH_ONE;

			this.targetObject.SendMessage(this._touch_method_name, touchPos, SendMessageOptions.DontRequireReceiver);
		}
		else if (this._curr_state == TouchState.TOUCH_ONE) {
			// The drag message carries the movement since the previous call, not since touch-down,
			// because _touch_one_pos is overwritten on every call.
			this.targetObject.SendMessage(this._drag_method_name, (touchPos - this._touch_one_pos), SendMessageOptions.DontRequireReceiver);
			
			float dist = (touchPos - this._touch_one_pos).sqrMagnitude;
			// The distance is compared squared. With min_drag_distance 10, a move of (6, 8) gives
			// 100, which is not greater than 100, so it is not yet a drag.
			if (dist > this.min_drag_distance * this.min_drag_distance) {
				this._is_drag = true;
			}

			this._touch_one_time += Time.deltaTime;
		}
		
		this._touch_one_pos = touchPos;
	}

	// タッチを二本指で行った場合のタッチ状態の更新
	public void updateTouchTwo(Vector2[] touchPos) {
		touchPos[0] = GlobalHelper.FormatScreenSize(touchPos[0]);
		touchPos[1] = GlobalHelper.FormatScreenSize(touchPos[1]);

		float distX = touchPos[0].x - touchPos[1].x;
		float distY = touchPos[0].y - touchPos[1].y;

		float diffDist = Mathf.Sqrt(distX * distX + distY * distY);
		this.updateTouchTwo(diffDist);
	}
	
	public void updateTouchTwo(float diffDist) {

		if (this._curr_state == TouchState.WAIT || this._curr_state == TouchState.TOUCH_ONE) {
			// The first two-finger frame only records the distance. Pinch messages start from the
			// next frame and carry the change, so moving from 120 to 150 sends 30.
			this._curr_state = TouchState.TOUCH_TWO;
			this._is_multi_touch = true;
		}
		else {
			if (this._touch_two_diff_dist != diffDist) {
				this.targetObject.SendMessage(this._pinch_method_name, (diffDist - this._touch_two_diff_dist), SendMessageOptions.DontRequireReceiver);
			}
		}
		
		this._touch_two_diff_dist = diffDist;
	}
	public void updateTouchMultiple() {
			// Three or more fingers only mark multi-touch, which suppresses the later tap; this
			// state sends no message of its own.
			this._curr_state = TouchState.TOUCH_MULTIPLE;
			this._is_multi_touch = true;
	}
	

}
