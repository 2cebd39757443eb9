/*
 * A list row showing one guild entry or invitation. setData fills the labels from either the guild
 * master (ENTRY) or the acting user (INVITE), starts loading that user's avatar and sets up the
 * buttons. Start points both buttons at this object, and setData names the public touch method
 * each button calls. Those methods pass the stored guild id, the entry id and the current scroll
 * index to the delegate the owning list supplied, so setData must run before any button is
 * pressed.
 */
using UnityEngine;

public class GuildBoard : MonoBehaviour {
	public enum GuildBoardBtnName { AGREE, REJECT, CANCEL }
	public delegate  void GuildBoardDelegate(long id, long id2, int idx);
	public enum GuildBoardType { ENTRY, INVITE }

	public LHSimpleSprite sprite;
	public SpriteText txt_user_award;
	public SpriteText txt_user_name;
	public SpriteText txt_user_lv;
	public SpriteText txt_max_damage;
	public SpriteText txt_guild_name;
	public SpriteText txt_guild_lv;
	public SpriteText txt_guild_member;
	public GameObject btn_left_obj;
	public GameObject btn_right_obj;
	private GuildBoardDelegate _cancel_delegate;
	private GuildBoardDelegate _join_delegate;
	private GuildBoardDelegate _reject_delegate;
	public LHScrollItem scroll_item;
	private long _entry_id;
	private long _guild_id;
	private long _user_id;

	// Use this for initialization
	void Start () {

		// Both buttons report to this board, so the method names set in setData (touchReject,
		// touchJoin, touchCancel) resolve to methods of this class.
		btn_left_obj.GetComponent<LHButton>().cb_object = btn_right_obj.GetComponent<LHButton>().cb_object = gameObject;
	}
	public void setData(NwDataUserGuildEntriesList data, GuildBoardType type, GuildBoardDelegate rejectDel, GuildBoardDelegate joinDel, GuildBoardDelegate cancelDel){
		_cancel_delegate = cancelDel;
		_join_delegate = joinDel;
		_reject_delegate = rejectDel;

		// ENTRY rows show the guild's master user, while INVITE rows show data.actor_user instead.
		NwSDataUser user = type == GuildBoardType.ENTRY ? data.guild.master_user : data.actor_user;
		_user_id = user.id;
		txt_user_award.Text = user.award;
		txt_user_name.Text = user.nickname;
		txt_user_lv.Text = "Lv."+user.level;
		txt_max_damage.Text = user.max_damage.ToString();
		txt_guild_name.Text = data.guild.name;
		txt_guild_lv.Text = "Lv."+data.guild.level;
		txt_guild_member.Text = data.guild.member_count.ToString();

		AssetBundleManager.instance.loadTexture(AssetType.COMPLETE_UNIT, user.job_avatar_id, user.avatar_image_version, gameObject, setTexture);

		// Indices 0, 1 and 2 are used as the agree, reject and cancel labels, the same order as
		// GuildBoardBtnName.
		string[] arr_btn_name = TextManager.getArrText("guild_board_btn");
		
		
		if(type == GuildBoardType.INVITE){
			btn_left_obj.SetActive(true);
			btn_right_obj.GetComponent<LHButton>().cb_push_method = "touchReject";
			btn_right_obj.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.RED);
			btn_right_obj.GetComponent<LHText>().setTextValue(arr_btn_name[1]);
			
			btn_left_obj.GetComponent<LHButton>().cb_push_method = "touchJoin";
			btn_left_obj.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.BLUE);
			btn_left_obj.GetComponent<LHText>().setTextValue(arr_btn_name[0]);
		}else{
			btn_left_obj.SetActive(false);
			btn_right_obj.GetComponent<LHButton>().cb_push_method = "touchCancel";
			btn_right_obj.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.RED);
			btn_right_obj.GetComponent<LHText>().setTextValue(arr_btn_name[2]);
		}

		_guild_id = data.guild.id;
		_entry_id = data.id;
	}

	private void setTexture( Texture2D tex ){
		// Passes half the texture size, e.g. a 256x256 texture gives 128 and 128.
		sprite.SetTexture( tex, tex.width*0.5f, tex.height*0.5f );
	}
	public void touchReject(){
		_reject_delegate(_guild_id, _entry_id, scroll_item.item_idx);
	}
	public void touchJoin(){
		_join_delegate(_guild_id, _entry_id, scroll_item.item_idx);
	}
	public void touchCancel(){
		_cancel_delegate(_guild_id, _entry_id, scroll_item.item_idx);
	}

	private void touchMaster(){
		SceneManager.instance.startTopConnect("Status", true, null, null, _user_id);
	}
	
	private void touchGotoGuild(){
		SceneManager.instance.startTopConnect("Guild", true, null, null, _guild_id);
	}

}
