/*
 * Screen for founding a guild: the player types a name into a text window, and the create button
 * stays disabled while the name is empty. A confirm popup leads to the create request. On success,
 * or when the server reports that the player already joined a guild, GuildManager.IsReload is set
 * and closing the popup returns to the previous phase through GuildManager.
 */
using UnityEngine;

public class GuildCreateManager : SceneBoardBase {
	public SpriteText txt_guild_name;
	public SpriteText txt_guild_example;
	public LHButton btn_create;

	// Use this for initialization
	void Start () {
		txt_guild_example.Text = TextManager.getText("guild_text_create");
		btnCreateEnable();
	}

	public void showGuildName(){
		string title = TextManager.getText("guild_name_change_title");
		TextFieldOptions textFieldOptions = new TextFieldOptions(title, false, 10, setGuildName);
		TextFieldManager.Instance.showWindow(true, textFieldOptions);
	}

	private void setGuildName(string text){
		txt_guild_name.Text = text;
		btnCreateEnable();
	}

	public void cb_create(){
		string msg = string.Format(TextManager.getText("guild_create_confirm"), txt_guild_name.text);
		PopUpWindowManager.Instance.doubleButtonPopup(msg, true);
		// The create request is sent from the popup's callback, not directly from here.
		PopUpWindowManager.Instance.setCallback(startGuildCreateConnect);
	}

	private void startGuildCreateConnect(){
		NwGuildCreate cmd = NetworkManager.instance.getNwGuildCreate();
		cmd.setCallBack(successCreateConnect, errorCreateConnect);
		cmd.execCmd(txt_guild_name.Text);
	}

	private void successCreateConnect(){
		string msg = string.Format(TextManager.getText("guild_create_result"), txt_guild_name.text);
		PopUpWindowManager.Instance.singleButtonPopup(msg, true);
		GuildManager.IsReload = true;
		PopUpWindowManager.Instance.setCallback(backPhase);
	}

	private void backPhase(){
		// Looks up the scene's GuildManager at call time rather than holding a reference to it.
		GuildManager manager = FindObjectOfType(typeof(GuildManager)) as GuildManager;
		manager.backPhase();
	}

	private void errorCreateConnect(NetworkManager.NetworkError error){
		// Only the INCONSISTENT error with ALREADY_JOINED is handled, and any other error shows
		// nothing from this method.
		if(error == NetworkManager.NetworkError.INCONSISTENT){
			NwGuildCreate cmd = NetworkManager.instance.getNwGuildCreate();
			if(cmd.getError() == NwGuildCreate.ErrorType.ALREADY_JOINED){
				GuildManager.IsReload = true;
				string msg = TextManager.getText("error_guild_create_already_joined");
				PopUpWindowManager.Instance.singleButtonPopup(msg, true);
				PopUpWindowManager.Instance.setCallback(backPhase);
			}
		}
	}

	private void btnCreateEnable(){
		bool active = !string.IsNullOrEmpty(txt_guild_name.Text);
		btn_create.setActive(active);
	}
}
