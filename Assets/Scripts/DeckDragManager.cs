/*
 * Handles touch dragging of deck cards. On a press, a raycast on the Draggable layer picks the hit
 * collider's parent as the card. A card holding data starts a drag that records its position, grab
 * offset and start point. While held, the card follows the finger at half alpha, the bag opens or
 * closes depending on isOutSide, and longPush counts down for a long press. On release the card is
 * swapped with the card under it, removed if dropped outside the deck, or treated as a tap, and
 * then sent back to its old spot. Tutorial mode limits moves to priorities 2 and 4.
 */
using UnityEngine;

public class DeckDragManager : MonoBehaviour {
	
	public DeckEdit deck_edit_scr;
	public Rect inside_rect;
	
	private Vector3 _prev_pos;
	private GameObject _drag_obj;
	private GameObject _target_obj;
	private bool _is_drag = false;
	private int _select_id = 0;
	private Vector2 _startPos;
	
	public float drag_time = 2.0f;
	public float drag_dist = 10.0f;
	private bool _is_detail_act;
	/// <summary>
	/// Long-press countdown, reset to drag_time at every drag start.
	/// </summary>
	private float _now_drag_time = 2.0f;
	private Vector2 _card_drag_offset = new Vector2(0f,0f);
	private bool _is_enable = true;
	/// <summary>
	/// Ratio of the real screen to the design size. Start uses it to scale inside_rect.
	/// </summary>
	private Vector2 camera_size_adjust = new Vector2(1f, 1f);
	
	// Use this for initialization
	void Start () {
		camera_size_adjust.x = Screen.width/GlobalHelper.WINDOW_SIZE_WIDTH;
		camera_size_adjust.y = Screen.height/GlobalHelper.WINDOW_SIZE_HEIGHT;
		inside_rect.x *= camera_size_adjust.x;
		inside_rect.width *= camera_size_adjust.x;
		inside_rect.y *= camera_size_adjust.y;
		inside_rect.height *= camera_size_adjust.y;
	}
	
	// Update is called once per frame
	void Update () {
		//タッチが許可されていない場合
		if(_is_enable == false || TouchManager.is_touch_enabled == false){
			// While disabled, all input is ignored, including a release that would end a drag.
			return;
		}
		if(_is_drag == true && Input.GetMouseButtonUp(0)){
			if(_drag_obj != null){
				
				if(_drag_obj.GetComponent<DeckEditCard>().getData() != null){
					
					//あたり判定を無視させる
					GlobalHelper.SetLayerRecursively(_drag_obj, "Default");
					
					// The dragged card is moved to the Default layer first, so the raycast finds
					// the card under the finger instead of itself. The layer is restored in both
					// branches.
					if(this.checkHitDropObject()){
						//あたり判定を戻す
						GlobalHelper.SetLayerRecursively(_drag_obj, "Draggable");
						//指を離した地点にデッキアイテムが有る場合　配置変え
						this.swapDeckItem();
						// The swap is done by deck_edit_scr. The dragged card object itself goes
						// back to its former position.
						this.backDeckItem();
					}
					else{
						
						//あたり判定を戻す
						GlobalHelper.SetLayerRecursively(_drag_obj, "Draggable");
						
						if(!TutorialManager.isEnd()){
							//チュートリアル中はなにもできない
							this.backDeckItem();
							return;
						}
						else{	
							Vector3 mpos = Input.mousePosition;
							// Measures y from the top of the screen, to match the space isOutSide
							// compares in. For example, y = 900 on a 960-high screen becomes -60.
							mpos.y -= Screen.height;
							if( this.isOutSide(mpos) ){
								//デッキから外れている
								this.outSideItem();
								deck_edit_scr.closeBagAnim();
								_drag_obj.GetComponent<DeckEditCard>().setColorDefault();
							}
							else {
								if( this.isTap() ) {
									//タップした場合も発火させる
									_drag_obj.GetComponent<DeckEditCard>().touchMe();
									// After a tap fires, all input stays off until
									// touchEnabled(true) is called.
									_is_enable = false;
								}
								this.backDeckItem();
							}
							
						}

						
					}
				}
				else{
					// For an empty slot, touchMe fires only if the release is over a Draggable
					// object.
					if(this.checkHitDropObject()){
						_drag_obj.GetComponent<DeckEditCard>().touchMe();
					}
				}
				
			}
			// Runs after every release, even when no card moved.
			deck_edit_scr.setTurnState();
			_is_drag = false;
		}
		if(_is_drag == false && Input.GetMouseButtonDown(0)){
				//Rayカメラを設定
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				//ドラッグ可能レイヤーにレイが当った場合
				if(Physics.Raycast (ray, out hit, 600, 1<<LayerMask.NameToLayer("Draggable"))) {
					_drag_obj = hit.transform.parent.gameObject;

					// An empty slot still sets _is_drag, without moving anything, so the release
					// reaches the empty-slot branch.
					if(_drag_obj.GetComponent<DeckEditCard>().getData() != null){
						//アイテムデータが存在する場合
						//出来る操作を制限する
						if( ! TutorialManager.isEnd() ) {
							//申し訳程度の制限
							int p = _drag_obj.GetComponent<DeckEditCard>().getDispPriority();
							// During the tutorial only cards at priority 2 or 4 can be picked up.
							if( p != 2 && p != 4 ) {
								return;
							}
						}

						_prev_pos = _drag_obj.transform.localPosition;						
						
						Vector3 mpos = Input.mousePosition;
						Vector3 pos = _drag_obj.transform.position;
						mpos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
						_startPos.x = mpos.x;
						_startPos.y = mpos.y;
						// Offset from the card to the finger, with y stored inverted, so the card
						// keeps its grab point when Update subtracts x and adds y.
						_card_drag_offset = new Vector2( mpos.x - pos.x, pos.y - mpos.y );
						_now_drag_time = drag_time;
						_is_drag = true;
						_is_detail_act = true;
					}else{
						//なければドラッグやめる
						_is_drag = true;
					}
					
				}else{
					_drag_obj = null;
				}
		}
		if(Input.GetMouseButton(0) == true && _is_drag == true && _drag_obj != null){
			if(_drag_obj.GetComponent<DeckEditCard>().getData() != null){
				Vector3 pos = Input.mousePosition;
				pos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
				Vector3 prev_pos = pos;
				pos.x -= _card_drag_offset.x;
				pos.y += _card_drag_offset.y;
				
				// Puts the card in front of the other cards while dragged.
				pos.z = -50;
				_drag_obj.transform.position = pos;
				//色変更
				_drag_obj.GetComponent<LHSimpleSprite>().SetMulColor( new Color( 1f, 1f, 1f, 0.5f ), true );

				//拡大チュートリアル中なら終わる
				if( ! TutorialManager.isEnd() ) {
					// In the tutorial the bag animation and long-press check are skipped.
					return;
				}

				Vector3 mpos = Input.mousePosition;

				
				mpos.y -= Screen.height;
				if( this.isOutSide( mpos ) ) {
					//バッグ拡大
					deck_edit_scr.openBagAnim();
				}
				else {
					deck_edit_scr.closeBagAnim();
				}
				
				// Passes the finger's world point, without the grab offset, so distance is
				// measured from _startPos in the same space.
				this.longPush( prev_pos );
			}
			
		}
	}
	
	//長押し判定開始
	protected void longPush( Vector3 drag_pos ) {
		// Cleared once the finger has moved drag_dist away, so a long press cannot fire later in
		// that drag.
		if( ! _is_detail_act ) {
			return;
		}
		Vector2 p1 = new Vector2( drag_pos.x, drag_pos.y );
		float dist = Vector2.Distance( _startPos, p1 );

		//一定距離以内で長押ししている場合
		if( dist < drag_dist) {

			
			// Counts down by frame time; with drag_time 2 at 60 fps that is about 120 frames.
			_now_drag_time -= Time.deltaTime;
			
			if(_now_drag_time < 0){
				_now_drag_time = 0;
			}

			if( _now_drag_time <= 0 ) {
				// A long press opens the card's detail, sends the card back and ends the drag, so
				// the later release does nothing.
				_drag_obj.GetComponent<DeckEditCard>().longPushMe();
				backDeckItem();
				_is_drag = false;
				_is_detail_act = false;
			}
		}
		else {
			_is_detail_act = false;
		}
	}
	
	private bool checkHitDropObject(){
		return checkHitDropObject(Input.mousePosition);
	}
	
	private bool checkHitDropObject(Vector3 pos){
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		bool result = false;
		//ドラッグ可能レイヤーにレイが当った場合 デッキ内のアイテムを判定する(ドロップしただけなので配置替えのみ)
		result = Physics.Raycast (ray, out hit, 600, 1<<LayerMask.NameToLayer("Draggable"));
		if(result){
			//成功であれば、ターゲット情報を記憶
			_target_obj = hit.transform.parent.gameObject;
		}
		return result;
	}
	
	
	//編成から外す
	private void outSideItem(){
		removeDeckItem( _drag_obj );
	}
	
	//デッキ編成から外す
	private void removeDeckItem(GameObject targetObj){

		//データクリア	
		DeckEditCard deck_edit = targetObj.GetComponent<DeckEditCard>();
		// Clears the deck slot by priority, empties the card's data and puts it back at its old
		// x,y with z 0.
		deck_edit_scr.removeDeck(deck_edit.getDispPriority());
		targetObj.GetComponent<DeckEditCard>().setData(-1, null);
		targetObj.transform.localPosition = new Vector3(_prev_pos.x, _prev_pos.y, 0);
	}
	
	//同じタイプの位置スワップ
	private void swapDeckItem(){

		//番号取り出し
		int swap_num = _target_obj.GetComponent<DeckEditCard>().getDispPriority();
		// In the tutorial only a 2↔4 swap goes through. It then turns off input and enables the
		// save button from the tutorial callback; any other swap is ignored.
		int my_num = _drag_obj.GetComponent<DeckEditCard>().getDispPriority();

		//チュートリアル時のデッキ変更検証
		if( ! TutorialManager.isEnd() ) {
			//入れ替えは特定条件で出来なくする
			if( (swap_num == 2 && my_num == 4) || (swap_num == 4 && my_num == 2) ) {
				//交える入れ替え
				deck_edit_scr.swapDeck( swap_num, my_num );

				//チュートリアル終わりつつ、本処理浮かしておく
				touchEnabled(false);
				TutorialManager.instance.checkMsg( 21, 0.5f,  ()=>{
					deck_edit_scr.saveButtonEnabled();					
				});// チュートリアル
			}

		}
		else {
			//交える入れ替え
			deck_edit_scr.swapDeck( swap_num, my_num );
		}
	}
	
	//指を離した時に、以前の位置に戻す
	private void backDeckItem(){
		//以前の位置へ移動させる
		_drag_obj.transform.localPosition = new Vector3(_prev_pos.x, _prev_pos.y, 0);
		_drag_obj.GetComponent<DeckEditCard>().setColorDefault();
		_drag_obj = null;
		_target_obj = null;
		_is_drag = false;	
	}
	
	//インベントリの外に出ているかどうか
	private bool isOutSide(Vector3 pos){
		Vector2 col_center = new Vector2(inside_rect.x, inside_rect.y);
		col_center.x += this.gameObject.transform.position.x;
		col_center.y += this.gameObject.transform.position.y;
		// The rectangle is centred on inside_rect's x,y shifted by this object's position.
		// Anything beyond half the width or height counts as outside.
		if(pos.x < col_center.x-inside_rect.width/2
		|| pos.x > col_center.x+inside_rect.width/2
		|| pos.y < col_center.y-inside_rect.height/2
		|| pos.y > col_center.y+inside_rect.height/2){
			return true;
		}
		return false;
	}
	
	public void touchEnabled(bool enable){
		_is_enable = enable;
	}

	//タップ出来たかどうか
	private bool isTap() {
		// Runs before backDeckItem, so it measures how far the card was dragged. Less than 5 units
		// counts as a tap.
		float dist = Vector2.Distance( new Vector2(_prev_pos.x, _prev_pos.y), new Vector2( _drag_obj.transform.localPosition.x, _drag_obj.transform.localPosition.y ) );
		return (dist < 5 ) ? true : false;
	}
}
