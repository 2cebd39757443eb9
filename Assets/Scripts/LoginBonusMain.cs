/*
 * Runs the login bonus popup. setData reads the held receive result, fills the day cells and
 * starts a coroutine. The coroutine slides the board in, waits, plays the stamp for the current
 * day, then arms the screen button. The first tap opens a LoginBonusDetail under the board and
 * rearms the button to close. Closing calls the caller's callback, slides the board out and
 * destroys this object; missing data reports an assert whose handler closes the popup the same
 * way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginBonusMain : MonoBehaviour
{
	private DefaultCallback _delegate;
	public float wait_for_animation;
	public float wait_for_stamp;
	public GameObject login_board;
	public LHButton detail_button;
	public LoginBonusDetail detail_scr;
	public Vector3 detail_scr_pos;
	public LHButton screen_button;
	
	public Animation big_stamp_anim;
	public SpriteText title_text;

	private LoginBonusDetail _detail_scr;
	private NwLoginBonusReceive _cmd_login_bonus;
	private NwSDataLoginData _login_data;
	public LoginBonusItem[] items;

	public void setData( DefaultCallback del )
	{
		_delegate = del;

		_cmd_login_bonus = NetworkManager.instance.getNwLoginBonusReceive();
		NwDataLoginBonusReceive receive_bonus = _cmd_login_bonus.getData();

		if(receive_bonus  == null || receive_bonus.main_data == null){
			AssertManager.instance.setAssertType( AssertManager.AssertType.SPECIAL_DATA, 
				()=>{ StartCoroutine(_dealloc()); }
			);
			return;
		}

		_login_data = receive_bonus.main_data;

		title_text.Text = _login_data.name;

		_setTreasure( _login_data.treasures );

		StartCoroutine(_startAnimation());
	}
	
	private void _setTreasure(NwSDataLoginTreasure[] treasures){

		if(treasures == null){
			AssertManager.instance.setAssertType( AssertManager.AssertType.SPECIAL_DATA, null );
			return;
		}

		Dictionary<int, NwSDataLoginTreasure> dic = new Dictionary<int, NwSDataLoginTreasure>();
		foreach(NwSDataLoginTreasure treasure in treasures){
			// Keyed by login_count, so cell i shows the treasure for day i+1; Dictionary.Add
			// throws if two treasures share a count.
			dic.Add( treasure.login_count, treasure );
		}

		int item_num = items.Length;

		int count = _login_data.login_count;

		for(int i=0; i<item_num; ++i){
			if( dic.ContainsKey(i+1) ){
				// Cells for earlier days get their stamp already shown: with login_count 3, cells
				// for days 1 and 2 are marked, and day 3's stamp is animated later.
				items[i].setData( dic[i+1].image_id, dic[i+1].image_version, (i+1 < count) );
			}
			else{
				items[i].setData( null, -1, (i+1 < count) );
			}
		}

	}

	private IEnumerator _startAnimation(){
		yield return new WaitForSeconds(wait_for_animation);
		
		//--- Slide In Board ---
		Animation board_anim = login_board.GetComponent<Animation>();
		board_anim.Play("LoginBonusBoardIn");
		while(board_anim.isPlaying){
			yield return 0;
		}
		yield return new WaitForSeconds(wait_for_stamp);

		//--- Attach Stamp --- 
		Animation stampAnim = null;
		// When the count exceeds the number of cells, the big stamp plays instead of a cell's
		// stamp, e.g. 7 cells and login_count 8.
		if( items.Length < _login_data.login_count){
			stampAnim = big_stamp_anim;	
		}
		else{
			stampAnim = items[ _login_data.login_count - 1 ].getStampAnimation();
		}
		stampAnim.Play();
		while( stampAnim.isPlaying ){
			yield return 0;
		}


		
		// The screen button gets its handler only after both the board and stamp animations have
		// finished.
		screen_button.setPushDelegate( nextPhase );
	}
	
	private void nextPhase(LHButton btn){
		detail_button.setActive(false);
		_detail_scr = Instantiate( detail_scr ) as LoginBonusDetail;
		_detail_scr.transform.parent = login_board.transform;
		_detail_scr.transform.localPosition = detail_scr_pos;
		_detail_scr.setData( _login_data );
		// Rearms the same button so the second tap closes the popup.
		screen_button.setPushDelegate((LHButton button)=>{
			StartCoroutine(_dealloc());
		});
	}
	
	private IEnumerator _dealloc(){
		screen_button.setActive(false);
	
		// The caller's callback runs before the slide-out starts, not after this object is
		// destroyed.
		if(_delegate != null){	_delegate(); }

		//--- Slide Off Board ---
		Animation board_anim = login_board.GetComponent<Animation>();
		board_anim.Play("LoginBonusBoardOut");
		while(board_anim.isPlaying){
			yield return 0;
		}
		Destroy(gameObject);
	}
	
	protected void cb_pushDetail()
	{
		//--- Open WebView ---
		string url = NetworkManager.instance.getNwConfiguration().getData().webview.loginbonus;

		WebviewWindowManager.instance.open(url);
	}
}
