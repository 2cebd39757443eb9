/*
 * Tutorial result screen. It lists item_num result images, then switches to a confirm view.
 * Finishing sends the finish-tutorial command. On success it registers with NakamapManager, which
 * is given _startTopConnect to end the tutorial and load MyPage. cb_pushNext swaps the list view
 * for the confirm view, and cb_pushEnd starts the finish request.
 */
using UnityEngine;
using System.Collections;

public class TutorialResult : MonoBehaviour
{
	public			Color						bg_color;
	public			TitleHeaderManager			header_manager		= null;
	public			GameObject					list_obj			= null;
	public			GameObject					confirm_obj			= null;
	public			LHScrollList				scroll_list			= null;
	public			TutorialResultItem			base_item			= null;
	public			int							item_num;
	public			CharaMsgBoard				msg_board			= null;
	public			GameObject					touch_hand			= null;

	private bool					_is_connecting		= false;

	public void Awake()
	{
		// Hidden at load time; only cb_pushNext shows it.
		confirm_obj.SetActive(false);
	}

	public IEnumerator Start()
	{
		while( !GameController.is_ready ){ yield return 0; }
		SoundManager.instance.playBgm(SoundManager.BgmType.HOME, true);
		BackGroundManager.instance.change( BackGroundManager.BgType.EARTH, bg_color, true );
		_createList();
		FooterManager.instance.hide();
		header_manager.setHeader(TextManager.getText("tutorial_result_title"));
		LoadEffectManager.instance.release();
	}

	private void _createList()
	{
		for(int i = 0;i < item_num;i++)
		{
			TutorialResultItem	item	= Instantiate(base_item) as TutorialResultItem;
			item.setData(i);
			scroll_list.addItem( item.item );
		}
	}

	protected void cb_pushNext()
	{
		list_obj.SetActive(false);
		confirm_obj.SetActive(true);
		header_manager.setHeader(TextManager.getText("tutorial_result_end_title"));
		msg_board.setText( TextManager.getText("message_tutorial_result_end") );
		touch_hand.SetActive(false);
	}

	protected void cb_pushEnd()
	{
		// Blocks repeated taps while the request is in flight. The flag is cleared only on error,
		// so after success any further taps are ignored.
		if( _is_connecting ){ return; }
		_is_connecting = true;
		NwUserFinishTutorial cmd = NetworkManager.instance.getNwUserFinishTutorial();
		cmd.setCallBack(()=>{
			NakamapManager.instance.regist( _startTopConnect, null, true );
		},(NetworkManager.NetworkError err)=>{
			_is_connecting = false;
		});
		cmd.execCmd( (long)TutorialManager.select_job_id );
	}

	private void _startTopConnect()
	{
		TutorialManager.end();
		// On a MyPage load error, this method calls itself again, retrying with no limit and
		// calling TutorialManager.end on each try.
		SceneManager.instance.startTopConnect("MyPage", true, null, (NetworkManager.NetworkError err)=>{
			_startTopConnect();
		});
	}
}
