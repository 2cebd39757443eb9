/*
 * Fills a board with a searched player's details and wires its left button according to both
 * players' guilds. setData stores the target's ID, name and a guild ID, which later greet, invite,
 * entry and status actions use. Invite and entry each ask for confirmation in a popup, then send a
 * command; success disables the button, and only an INCONSISTENT error shows a message.
 */
using UnityEngine;
using System;

public class PlayerSearchBoard : MonoBehaviour
{
	public SpriteText txt_award;
	public SpriteText txt_name;
	public SpriteText txt_level;
	public LHSimpleSprite sprite;
	public SpriteText txt_guild_name;
	public SpriteText txt_guild_level;
	public SpriteText txt_max_damage;
	public LHButton btn_left;
	public LHText txt_left;
	
	/// <summary>
	/// Set in setData and used by greet, invite and status; _guild_id is the viewer's guild for
	/// invites or the target's guild for entry.
	/// </summary>
	private long _select_user_id;
	private string _select_user_name;
	private long _guild_id;

	public void setData(NwDataSearchUser data, NwSDataGuildViewer viewer)
	{
		this.txt_award.Text = data.result_user.award;
		this.txt_name.Text = data.result_user.nickname;
		// A level of 12 shows as "Lv.12".
		this.txt_level.Text = "Lv."+data.result_user.level;
		AssetBundleManager.instance.loadTexture (
			AssetType.UserIcon ,
			data.result_user.job_avatar_id,
			data.result_user.image_version,
			this.gameObject,
			this.setTexture
		);
		
		this._select_user_name = data.result_user.nickname;
		this._select_user_id = data.result_user.id;
		
		
		string[] texts = TextManager.getArrText("player_search_btn");
		
		this.btn_left.cb_object = this.gameObject;
		// The viewer is in a guild, so the button invites; it is active for a guildless target
		// only when invitation_flag is set, and for a guild member only when that guild differs
		// from the viewer's.
		if(viewer.guild != null) {
			this._guild_id = viewer.guild.id;
			this.txt_left.setTextValue(texts[0]);
			this.btn_left.cb_push_method = "touchInvite";
			if(data.result_user.guild != null) {
				this.txt_guild_name.Text = data.result_user.guild.name;
				this.txt_guild_level.Text = data.result_user.guild.level.ToString();
				this.txt_max_damage.Text = data.result_user.max_damage.ToString();
				this.btn_left.setActive( ! (data.result_user.guild.id == this._guild_id));
			} else {
				this.txt_guild_name.Text = TextManager.getText("common_guild_no_join");
				this.txt_guild_level.Text = "-";
				this.txt_max_damage.Text = data.result_user.max_damage.ToString();
				this.btn_left.setActive( data.result_user.invitation_flag);
			}
			
		} else {
			// The viewer has no guild, so the button is active only when the target has a guild,
			// and it then requests entry to that guild.
			this.txt_left.setTextValue(texts[1]);
			if(data.result_user.guild != null) {
				this._guild_id = data.result_user.guild.id;
				this.txt_guild_name.Text = data.result_user.guild.name;
				this.txt_guild_level.Text = data.result_user.guild.level.ToString();
				this.txt_max_damage.Text = data.result_user.max_damage.ToString();
				this.btn_left.cb_push_method = "touchEntry";
				this.btn_left.setActive( true );
			} else {
				this.txt_guild_name.Text = TextManager.getText("common_guild_no_join");
				this.txt_guild_level.Text = "-";
				this.txt_max_damage.Text = data.result_user.max_damage.ToString();
				this.btn_left.setActive( false);
			}
		}
		
	}
	
	public void touchGreet()
	{
		TextFieldManager.Instance.showGreetingWindow(TextManager.getText("greet_title"), this._select_user_id, this.successGreetConnect);
	}

	private void successGreetConnect(string txt)
	{
		NwDataGreetAction greet_data = NetworkManager.instance.getNwGreetAction().getData();
		int gacha_gold = greet_data.added_gacha_point;
		// For example, 30 added and 10 got gives 20, and the format receives 20 and then 30.
		int use_gold = gacha_gold - greet_data.got_gacha_point;
		string confirm_txt = string.Format(TextManager.getText("greet_result"),use_gold,gacha_gold);
		PopUpWindowManager.Instance.singleButtonPopup(confirm_txt);
		PopUpWindowManager.Instance.setCallback(delegate{
			TextFieldManager.Instance.closeWindow();
		});
	}

	public void touchInvite()
	{
		PopUpWindowManager.Instance.doubleButtonPopup(
			string.Format(TextManager.getText("status_invite_guild"),this._select_user_name)
		);
		PopUpWindowManager.Instance.setCallback(delegate () {
			NwGuildInvite cmd = NetworkManager.instance.getNwGuildInvite();
			cmd.setCallBack(this.successInviteConnect,this.failedInviteConnect);
			cmd.execCmd(this._select_user_id,this._guild_id);
		});
	}
	
	private void successInviteConnect()
	{
		PopUpWindowManager.Instance.singleButtonPopup(
			string.Format(TextManager.getText("status_invite_guild_result"),this._select_user_name)
		);
		// Disabled after success so the same player is not invited again from this board.
		this.btn_left.setActive(false);
	}
	
	private void failedInviteConnect(NetworkManager.NetworkError error)
	{
		// Only INCONSISTENT errors show a popup; other errors show nothing here.
		if (error == NetworkManager.NetworkError.INCONSISTENT) {
			NwGuildInvite.ErrorType errorType = NetworkManager.instance.getNwGuildInvite ().getError ();
			// The text key comes from the lowercase enum name, so a member named X gives
			// "error_guild_invite_x".
			string text = TextManager.getText ("error_guild_invite_" + errorType.ToString ().ToLower ());
			PopUpWindowManager.Instance.singleButtonPopup (text);
		}
	}

	public void touchEntry() {
		PopUpWindowManager.Instance.doubleButtonPopup(TextManager.getText("guild_entry_confirm"));
		PopUpWindowManager.Instance.setCallback(delegate () {
			NwGuildEntry cmd = NetworkManager.instance.getNwGuildEntry();
			cmd.setCallBack(this.successEntryConnect,
				delegate (NetworkManager.NetworkError error) {
				if (error == NetworkManager.NetworkError.INCONSISTENT) {
					// Reads the error from the captured command, whereas the invite path fetches
					// its command again from NetworkManager.
					NwGuildEntry.ErrorType errorType = cmd.getError ();
					string text = TextManager.getText ("error_guild_entry_" + errorType.ToString ().ToLower ());
					PopUpWindowManager.Instance.singleButtonPopup (text);
				}
			});
			cmd.execCmd(this._guild_id);
		});
	}
	
	private void successEntryConnect()
	{
		PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_entry_result"));
		this.btn_left.setActive(false);
	}
	
	private void setTexture( Texture2D tex ) {
		// The sprite keeps its default size, whatever the texture size is.
		this.sprite.SetTexture(
			tex,
			this.sprite.sprite_default_size.x,
			this.sprite.sprite_default_size.y
		);
	}
	
	public void loadStatus()
	{
		// Opens the Status scene for the player found by the last search.
		SceneManager.instance.startTopConnect("Status",true,null,null,this._select_user_id);
	}
}
