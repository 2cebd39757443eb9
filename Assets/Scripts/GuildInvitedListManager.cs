/*
 * Two-tab list for the user: ENTRY for the user's guild entries and INVITE for invitations
 * addressed to the user. Each tab's rows are built from data already held by its list command. A
 * per-tab reload flag decides whether switching tabs first refetches that list or reuses the held
 * data. Rows are GuildBoard instances whose buttons call startJoin, startReject or startCancel;
 * each asks for confirmation, sends the request and, on success, removes the row by its scroll
 * index. INCONSISTENT errors show a message looked up from the error name and may refetch the
 * entry list.
 */
using UnityEngine;

public class GuildInvitedListManager : SceneBoardBase {
	public LHScrollList scroll_list;
	public GuildBoard guild_board;
	public SpriteText txt_title_plate;
	public SpriteText txt_example;
	private GuildUserBtn _cur_btn;
	public GameObject btn_entry;
	public GameObject btn_invite;
	private bool _entry_reload = false;
	private bool _invite_reload = true;

	// Use this for initialization
	void Start () {
		// The opening tab depends on isExtensionLoad. The shown tab starts with its reload flag
		// false, since its data is read as already fetched. The other tab's flag is true, so it
		// refetches on the first switch.
		if(SceneManager.instance.isExtensionLoad){
			_cur_btn = GuildUserBtn.INVITE;
			setButton(GuildUserBtn.INVITE);
			_entry_reload = true;
			_invite_reload = false;
		}else{
			_cur_btn = GuildUserBtn.ENTRY;
			setButton(GuildUserBtn.ENTRY);
			_entry_reload = false;
			_invite_reload = true;
		}
		createList();
	}

	private void createList(){
		NwDataUserGuildEntriesList[] data = null;
		
		if(_cur_btn == GuildUserBtn.ENTRY){
			data = NetworkManager.instance.getNwUserGuildEntriesList().getData();
		}else{
			data = NetworkManager.instance.getNwUserGuildInvitationsList().getData();
		}
		// The list is cleared even when data is null, so a missing result shows an empty tab.
		scroll_list.clearList();
		if(data != null){
			int cnt = data.Length;
			GuildBoard.GuildBoardType type = _cur_btn == GuildUserBtn.ENTRY ? GuildBoard.GuildBoardType.ENTRY : GuildBoard.GuildBoardType.INVITE;

			for(int i = 0; i < cnt; i++){
				GuildBoard board = Instantiate(guild_board) as GuildBoard;
				board.setData(data[i], type, startReject, startJoin, startCancel);
				scroll_list.addItem( board.gameObject.GetComponent<LHScrollItem>() );
			}
		}
	}

	private void setButton(GuildUserBtn btn){
		if( btn == GuildUserBtn.ENTRY ){
			btn_entry.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.YELLOW);
			btn_invite.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.GRAY);
		}else{
			btn_entry.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.GRAY);
			btn_invite.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.YELLOW);
		}
		// Text keys come from the enum name, e.g. INVITE gives guild_list_title_plate_invite.
		txt_title_plate.Text = TextManager.getText("guild_list_title_plate_"+btn.ToString().ToLower());
		txt_example.Text = TextManager.getText("guild_list_example_"+btn.ToString().ToLower());
	}

	private void touchEntry(){
		if( _cur_btn == GuildUserBtn.ENTRY )return;
		
		// When the flag is false, successEntryConnect switches tabs at once, using the entries
		// held from the last fetch.
		if(_entry_reload){
			startEntryConnect();
		}else{
			successEntryConnect();
		}
	}
	
	private void touchInvite(){
		if( _cur_btn == GuildUserBtn.INVITE )return;
		
		if(_invite_reload){
			startInviteConnect();
		}else{
			successInviteConnect();
		}
	}
	
	private void successEntryConnect(){
		_cur_btn = GuildUserBtn.ENTRY;
		setButton(_cur_btn);
		_entry_reload = false;
		createList();
	}
	
	private void successInviteConnect(){
		_cur_btn = GuildUserBtn.INVITE;
		setButton(_cur_btn);
		_invite_reload = false;
		createList();
	}

	/// <summary>
	/// tmpId receives the entry id from GuildBoard but is not sent. The decision request carries
	/// only the guild id and true for join.
	/// </summary>
	public void startJoin(long guildId, long tmpId, int itemIdx){
		Debug.Log("startJoinConnect");
		PopUpWindowManager.Instance.doubleButtonPopup(TextManager.getText("guild_user_invite_join_confirm"));
		PopUpWindowManager.Instance.setCallback( () => {
			NwGuildInviteDecide cmd = NetworkManager.instance.getNwGuildInviteDecide();
			cmd.setCallBack(() => {
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_user_invite_join_result"));
				// Row removal, IsReload and the return through GuildManager all wait until the
				// result popup's callback runs.
				PopUpWindowManager.Instance.setCallback( () => {
					scroll_list.removeItem(itemIdx);
					GuildManager manager = FindObjectOfType(typeof(GuildManager)) as GuildManager;
					GuildManager.IsReload = true;
					manager.backPhase();
				});
			}, (error) => {
				if(error == NetworkManager.NetworkError.INCONSISTENT){
					NwGuildInviteDecide.ErrorType errorType = cmd.getError();
					// The message key is built from the error name, e.g. OVER_LIMIT gives
					// error_guild_invite_decide_over_limit. Every error except OVER_LIMIT
					// refetches the entry list after the popup, and that refetch also switches to
					// the ENTRY tab.
					string msg = TextManager.getText("error_guild_invite_decide_"+errorType.ToString().ToLower());
					bool is_reload = true;
					if(errorType == NwGuildInviteDecide.ErrorType.OVER_LIMIT){
						is_reload = false;
					}
					PopUpWindowManager.Instance.singleButtonPopup(msg);
					PopUpWindowManager.Instance.setCallback( () => {
						if(is_reload)startEntryConnect();
					});
					_invite_reload = true;
				}
			});
			cmd.execCmd(guildId, true);
		});
	}
	
	public void startCancel(long guildId, long entryId, int itemIdx){
		Debug.Log("startCancelConnect");
		PopUpWindowManager.Instance.doubleButtonPopup(TextManager.getText("guild_entry_cancel_confirm"));
		PopUpWindowManager.Instance.setCallback( () => {
			NwGuildEntryCancel cmd = NetworkManager.instance.getNwGuildEntryCancel();
			cmd.setCallBack(() => {
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_entry_cancel_result"));
				// Unlike startJoin, the row is removed as soon as the request succeeds, without
				// waiting for the popup, and the entry list is marked for refetch.
				scroll_list.removeItem(itemIdx);
				_entry_reload = true;
			}, (error) => {
				if(error == NetworkManager.NetworkError.INCONSISTENT){
					NwGuildEntryCancel.ErrorType errorType = cmd.getError();
					string msg = TextManager.getText("error_guild_entry_cancel_"+errorType.ToString().ToLower());
					PopUpWindowManager.Instance.singleButtonPopup(msg);
					PopUpWindowManager.Instance.setCallback( () => {
						startEntryConnect();
					});
					_entry_reload = true;
				}
			});
			cmd.execCmd(guildId, entryId);
		});
	}
	
	public void startReject(long guildId, long tmpId, int itemIdx){
		Debug.Log("startRejectConnect");
		PopUpWindowManager.Instance.doubleButtonPopup( TextManager.getText("guild_user_invite_reject_confirm"));
		PopUpWindowManager.Instance.setCallback( () => {
			NwGuildInviteDecide cmd = NetworkManager.instance.getNwGuildInviteDecide();
			cmd.setCallBack(() => {
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_user_invite_reject_result"));
				scroll_list.removeItem(itemIdx);
			}, (error) => {
				if(error == NetworkManager.NetworkError.INCONSISTENT){
					NwGuildInviteDecide.ErrorType errorType = cmd.getError();
					string msg = TextManager.getText("error_guild_invite_decide_"+errorType.ToString().ToLower());
					bool is_reload = true;
					if(errorType == NwGuildInviteDecide.ErrorType.OVER_LIMIT){
						is_reload = false;
					}
					PopUpWindowManager.Instance.singleButtonPopup(msg);
					PopUpWindowManager.Instance.setCallback( () => {
						if(is_reload)startEntryConnect();
					});
				}
			});
			// false makes this decision a rejection; startJoin sends the same request type with
			// true.
			cmd.execCmd(guildId, false);
		});
	}

	private void startEntryConnect(){
		NwUserGuildEntriesList cmd = NetworkManager.instance.getNwUserGuildEntriesList();
		// Failures are ignored, so the tab stays where it was and the reload flag stays set.
		cmd.setCallBack(successEntryConnect, (err) => {
		});
		cmd.execCmd(100, -1);
	}

	private void startInviteConnect(){
		NwUserGuildInvitationsList cmd = NetworkManager.instance.getNwUserGuildInvitationsList();
		cmd.setCallBack(successInviteConnect, (err) => {
		});
		cmd.execCmd(100, -1);
	}

	public enum GuildUserBtn { ENTRY, INVITE }
}
