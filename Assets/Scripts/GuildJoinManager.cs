/*
 * Guild-side management screen with two tabs: ENTRY lists applications to this guild, with agree
 * and reject, and INVITE lists invitations the guild sent, with cancel. Start reads the guild held
 * by the guild-data command and stores its id and member limit for later requests. It then fills
 * the header and builds the ENTRY list, which is the default value of _cur_btn. Switching tabs
 * refetches a list only when its reload flag is set, and each successful agree, reject or cancel
 * removes the row and sets that flag. An agree also refreshes the member count after its result
 * popup closes.
 */
using UnityEngine;

public class GuildJoinManager : SceneBoardBase {
	public LHScrollList scroll_list;
	public PlayerBoard player_board;
	private GuildJoinBtn _cur_btn;
	public GameObject btn_entry;
	public GameObject btn_invite;
	private bool _entry_reload = false;
	private bool _invite_reload = true;
	private long _guild_id;
	private int _guild_max_count;
	public SpriteText txt_guild_name;
	public SpriteText txt_guild_level;
	public SpriteText txt_guild_member;
	public SpriteText txt_guild_example;
	public SpriteText txt_title_plate;
	public SpriteText txt_example;

	// Use this for initialization
	void Start () {
		// _cur_btn has not been assigned yet, so it holds the enum default ENTRY, which this call
		// matches.
		setButton(GuildJoinBtn.ENTRY);
		NwDataGuildData data = NetworkManager.instance.getNwGuildData().getData();
		_guild_id = data.id;
		_guild_max_count = data.max_member_count;
		txt_guild_name.Text = data.name;
		txt_guild_level.Text = string.Format(TextManager.getText("guild_level_label"), data.level);
		// The label format receives the current member count as the first argument and the limit
		// as the second.
		txt_guild_member.Text = string.Format(TextManager.getText("guild_member_num_label"), data.member_count, data.max_member_count);
		txt_guild_example.Text = TextManager.getText("guild_text_join");
		createList();
	}

	private void setButton(GuildJoinBtn btn){
		if( btn == GuildJoinBtn.ENTRY ){
			btn_entry.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.YELLOW);
			btn_invite.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.GRAY);
		}else{
			btn_entry.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.GRAY);
			btn_invite.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.YELLOW);
		}
		txt_title_plate.Text = TextManager.getText("guild_list_title_plate_"+btn.ToString().ToLower());
		txt_example.Text = TextManager.getText("guild_list_join_example_"+btn.ToString().ToLower());
	}

	public void createList(){
		NwDataGuildEntriesList[] data = null;

		if(_cur_btn == GuildJoinBtn.ENTRY){
			data = NetworkManager.instance.getNwGuildEntriesList().getData();
		}else{
			data = NetworkManager.instance.getNwGuildInvitationsList().getData();
		}
		scroll_list.clearList();
		if(data != null){
			int cnt = data.Length;
			PlayerBoard.PlateMode mode = _cur_btn == GuildJoinBtn.ENTRY ? PlayerBoard.PlateMode.GUILD_ENTRY : PlayerBoard.PlateMode.GUILD_INVITED;
			// ENTRY rows get showAgree and showReject, while INVITE rows get showCancel and a null
			// second delegate.
			PlayerBoard.GuildChangeListDelegate delefate1 = null, delegate2 = null;
			if(mode == PlayerBoard.PlateMode.GUILD_ENTRY){
				delefate1 = showAgree;
				 delegate2 = showReject;
			}else{
				delefate1 = showCancel;
			}
			for(int i = 0; i < cnt; i++){
				PlayerBoard board = Instantiate(player_board) as PlayerBoard;
				board.setEntryOrInviteData(data[i], mode, delefate1, delegate2);
				scroll_list.addItem( board.gameObject.GetComponent<LHScrollItem>() );
			}
		}
	}

	public void touchEntry(){
		if( _cur_btn == GuildJoinBtn.ENTRY )return;
		
		if(_entry_reload){
			startEntryConnect();
		}else{
			successEntryConnect();
		}
	}
	
	public void touchInvite(){
		if( _cur_btn == GuildJoinBtn.INVITE )return;
		
		if(_invite_reload){
			startInviteConnect();
		}else{
			successInviteConnect();
		}
	}

	private void successEntryConnect(){
		// Acts only on a switch from INVITE. When ENTRY is already current it returns without
		// rebuilding the list or clearing _entry_reload.
		if(_cur_btn == GuildJoinBtn.ENTRY)return;
		_cur_btn = GuildJoinBtn.ENTRY;
		setButton(_cur_btn);
		_entry_reload = false;
		createList();
	}

	private void successInviteConnect(){
		if(_cur_btn == GuildJoinBtn.INVITE)return;
		_cur_btn = GuildJoinBtn.INVITE;
		setButton(_cur_btn);
		_invite_reload = false;
		createList();
	}

	private void showAgree(string userName, long entryId, int idx){
		PopUpWindowManager.Instance.doubleButtonPopup(TextManager.getText("guild_agree_confirm"));
		PopUpWindowManager.Instance.setCallback( ()=> {
			NwGuildEntryEmploy cmd = NetworkManager.instance.getNwGuildEntryEmploy();
			cmd.setCallBack(() => {
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_agree_result"));
				// After the result popup closes, startEntoryListConnect refetches the member list
				// to update the count label.
				PopUpWindowManager.Instance.setCallback(startEntoryListConnect);
				GuildManager.IsReload = true;
				scroll_list.removeItem(idx);
				_entry_reload = true;
			}, (error) => {
				if(error == NetworkManager.NetworkError.INCONSISTENT){
					NwGuildEntryEmploy.ErrorType errorType = NetworkManager.instance.getNwGuildEntryEmploy().getError();
					// The key is built from the error name, e.g. OVER_LIMIT gives
					// error_guild_entry_employ_over_limit. All other errors refetch the entry list
					// after the popup.
					string msg = TextManager.getText("error_guild_entry_employ_"+errorType.ToString().ToLower());
					bool is_reload = true;
					if(errorType == NwGuildEntryEmploy.ErrorType.OVER_LIMIT){
						is_reload = false;
					}
					PopUpWindowManager.Instance.singleButtonPopup(msg);
					PopUpWindowManager.Instance.setCallback( () => {
						if(is_reload)startEntryConnect();
					});
				}
			});
			cmd.execCmd(_guild_id, entryId, true);
		});
	}
	
	private void startEntoryListConnect(){
		NwGuildMemberList cmd = NetworkManager.instance.getNwGuildMemberList();
		cmd.setCallBack(()=> {
			// Uses the count from the member-list reply together with the limit stored in Start,
			// since the limit is not refetched.
			txt_guild_member.Text = string.Format(TextManager.getText("guild_member_num_label"), cmd.member_cnt, _guild_max_count);
		}, (err) => {
		});
		cmd.execCmd(_guild_id, 10, 0, false);
	}

	private void showReject(string userName, long entryId, int idx){
		PopUpWindowManager.Instance.doubleButtonPopup(TextManager.getText("guild_reject_confirm"));
		PopUpWindowManager.Instance.setCallback( ()=> {
			NwGuildEntryEmploy cmd = NetworkManager.instance.getNwGuildEntryEmploy();
			cmd.setCallBack(() => {
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_reject_result"));
				_entry_reload = true;
				scroll_list.removeItem(idx);
			}, (error) => {
				if(error == NetworkManager.NetworkError.INCONSISTENT){
					NwGuildEntryEmploy.ErrorType errorType = NetworkManager.instance.getNwGuildEntryEmploy().getError();
					string msg = TextManager.getText("error_guild_entry_employ_"+errorType.ToString().ToLower());
					bool is_reload = true;
					if(errorType == NwGuildEntryEmploy.ErrorType.OVER_LIMIT){
						is_reload = false;
					}
					PopUpWindowManager.Instance.singleButtonPopup(msg);
					PopUpWindowManager.Instance.setCallback( () => {
						if(is_reload)startEntryConnect();
					});
				}
			});
			// Same request as showAgree but with false, which makes it a rejection; the member
			// count is not refreshed.
			cmd.execCmd(_guild_id, entryId, false);
		});
	}

	private void showCancel(string userName, long userId, int idx){
		PopUpWindowManager.Instance.doubleButtonPopup(TextManager.getText("guild_invite_cancel_confirm"));
		PopUpWindowManager.Instance.setCallback(() => {
			NwGuildInviteCancel cmd = NetworkManager.instance.getNwGuildInviteCancel();
			cmd.setCallBack(() => {
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_invite_cancel_result"));
				scroll_list.removeItem(idx);
				_invite_reload = true;
			}, (error) => {
				if(error == NetworkManager.NetworkError.INCONSISTENT){
					NwGuildInviteCancel.ErrorType errorType = NetworkManager.instance.getNwGuildInviteCancel().getError();
					// Error keys here use the prefix error_guild_invite_, and after the popup
					// every such error refetches the invitation list.
					string msg = TextManager.getText("error_guild_invite_"+errorType.ToString().ToLower());
					PopUpWindowManager.Instance.singleButtonPopup(msg);
					PopUpWindowManager.Instance.setCallback(() => {
						startInviteConnect();
					});
				}
			});
			// The user id from the row comes first and the guild id second, the reverse of the
			// other requests in this class.
			cmd.execCmd(userId, _guild_id);
		});
	}

	private void startEntryConnect(){
		NwGuildEntriesList cmd = NetworkManager.instance.getNwGuildEntriesList();
		cmd.setCallBack(successEntryConnect, (err) => {
			// Only INCONSISTENT errors show a message; other failures leave the current tab as it
			// is.
			if(err == NetworkManager.NetworkError.INCONSISTENT){
				NwGuildEntriesList.ErrorType errorType = cmd.getError();
				string msg = TextManager.getText("error_guild_entry_list_"+errorType.ToString().ToLower());
				PopUpWindowManager.Instance.singleButtonPopup(msg);
			}
		});
		cmd.execCmd(_guild_id, 100, -1);
	}

	private void startInviteConnect(){
		NwGuildInvitationsList cmd = NetworkManager.instance.getNwGuildInvitationsList();
		cmd.setCallBack(successInviteConnect, (err) => {
			// Unlike the entry list, every error type here shows a message, not only INCONSISTENT.
			NwGuildInvitationsList.ErrorType errorType = cmd.getError();
			string msg = TextManager.getText("error_guild_invite_list_"+errorType.ToString().ToLower());
			PopUpWindowManager.Instance.singleButtonPopup(msg);
		});
		cmd.execCmd(_guild_id, 100, -1);
	}

	public enum GuildJoinBtn { ENTRY, INVITE }
}
