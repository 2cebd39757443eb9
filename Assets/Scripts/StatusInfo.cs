/*
 * Fills a profile panel with one user's data and connects its buttons to actions: guild invite,
 * greeting, favorite registration, guild view, ID copy and PvP battle. setData must run first,
 * because every handler reads the stored _data, and touchGreetList uses the stored delegate. The
 * invite and favorite actions each chain three steps. First a two-button confirmation popup opens,
 * and its callback starts a network command. That command's success or error callback then shows a
 * single-button result popup. Which buttons are visible depends on whether data.id equals
 * UserData.userId.
 */
using UnityEngine;

public class StatusInfo : MonoBehaviour
{
	public delegate void StatusGreetListDelegate(long userId);
	public SpriteText txt_award;
	public SpriteText txt_user_name;
	public SpriteText txt_guild_name;
	public SpriteText txt_job_name;
	public SpriteText txt_id;
	public SpriteText txt_deck_rank;
	public SpriteText txt_level;
	public SpriteText txt_pvp_rank;
	public LHButton favorite_button;
	public LHButton btn_invite;
	public LHButton btn_greet;
	public LHButton btn_go_guild;
	public LHButton btn_battle;
	public GameObject btn_id_copy;
	
	/// <summary>
	/// Set by setData; touchGreetList passes the shown user's id to it, so setData must be called
	/// before that button is used.
	/// </summary>
	StatusGreetListDelegate _greet_list_delegate = null;
	NwDataUserData _data = null;

	public void setData ( NwDataUserData data ,StatusGreetListDelegate del )
	{
		_greet_list_delegate = del;
		_data = data;

		//名前
		txt_user_name.Text = data.nickname;
		//ギルド名
		txt_guild_name.Text = (data.guild != null) ? data.guild.name : TextManager.getText("common_guild_no_join");
		//Lv
		txt_level.Text = string.Format(TextManager.getText("status_level_format"),data.level);	
		//二つ名
		txt_award.Text = data.award;
		//ID
		txt_id.Text = data.alias_id.ToString();
		//ジョブ名
		txt_job_name.Text = data.job.name;
		//級式層
		txt_deck_rank.Text = data.default_user_equipment_deck.grade;
		//ランク
		txt_pvp_rank.Text = data.pvp_rank;

		// For another user, the invite, favorite and guild buttons follow the server flags and the
		// presence of a guild, and the ID copy button is hidden. For the player's own profile, the
		// social buttons are hidden.
		if( data.id != UserData.userId ){
			//招待リンク追加
			btn_invite.setActive(_data.invitation_flag);
			favorite_button.setActive(_data.favorite_flag);
			btn_id_copy.SetActive(false);
			btn_go_guild.setActive( _data.guild != null );
			
		} else {
			//mine
			favorite_button.gameObject.SetActive(false);
			btn_invite.gameObject.SetActive(false);
			btn_greet.gameObject.SetActive(false);
			btn_battle.gameObject.SetActive(false);
			// Shown on the player's own profile even without a guild; loadGuild then passes -1 as
			// the guild id.
			btn_go_guild.setActive(true);
		}
	}
	
	public void touchAward ()
	{
		// Loading the Award scene waits until the load effect reports completion through
		// effectFinished.
		LoadEffectManager.instance.create(new DefaultCallback(effectFinished));
	}
	
	void effectFinished ()
	{
		SceneManager.instance.loadAsync("Award", string.Empty, string.Empty,true,false);
	}
	
	public void touchGreetList()
	{
		_greet_list_delegate(_data.id);
	}
	
	//招待リンク
	public void touchInviteGuild ()
	{
		PopUpWindowManager.Instance.doubleButtonPopup(string.Format(TextManager.getText("status_invite_guild"),_data.nickname));
		// The popup manager calls startInviteConnect through this callback, so the invite command
		// is only sent from the confirmation popup.
		PopUpWindowManager.Instance.setCallback(startInviteConnect);
	}

	void startInviteConnect()
	{
		NwGuildInvite cmd = NetworkManager.instance.getNwGuildInvite();
		cmd.setCallBack(successInviteConnect,errorInviteConnect);
		cmd.execCmd(_data.id, -1);
	}
	
	void successInviteConnect ()
	{
		PopUpWindowManager.Instance.singleButtonPopup(string.Format(TextManager.getText("status_invite_guild_result"),_data.nickname));
		// Clears the confirmation callback, so the result popup cannot start startInviteConnect a
		// second time.
		PopUpWindowManager.Instance.setCallback(null);
		// After a successful invite, the button is hidden so the same user cannot be invited again
		// from this panel.
		btn_invite.setActive(false);
	}
	
	void errorInviteConnect (NetworkManager.NetworkError error)
	{
		// Only INCONSISTENT errors produce a popup here; any other network error shows nothing
		// from this handler.
		if( error == NetworkManager.NetworkError.INCONSISTENT )
		{
			NwGuildInvite.ErrorType errorType = NetworkManager.instance.getNwGuildInvite().getError();
			// The text key is built from the lowercase enum name, so each NwGuildInvite.ErrorType
			// member needs a matching "error_guild_invite_" text entry.
			string errorMessageKey = "error_guild_invite_" + errorType.ToString().ToLower();
			string errorMessage = TextManager.getText(errorMessageKey);
			PopUpWindowManager.Instance.singleButtonPopup(errorMessage);
		}
	}
	
	//あいさつ
	public void touchGreet()
	{
		// successGreetConnect ignores the entered text and reads the greet action command's stored
		// result instead.
		TextFieldManager.Instance.showGreetingWindow(TextManager.getText("greet_title"), _data.id, successGreetConnect);
	}
	
	void successGreetConnect(string txt)
	{
		NwDataGreetAction data = NetworkManager.instance.getNwGreetAction().getData();
		int total = data.added_gacha_point;
		// Example: added_gacha_point 30 and got_gacha_point 10 give pt 20, and the message is
		// formatted with 20 and 30.
		int pt = total - data.got_gacha_point;
		PopUpWindowManager.Instance.singleButtonPopup(string.Format(TextManager.getText("greet_result"),pt,total));
		TextFieldManager.Instance.closeWindow();
	}	
	
	//お気に入り
	public void touchFavorite ()
	{
		PopUpWindowManager.Instance.doubleButtonPopup(string.Format(TextManager.getText("status_add_favorite"),_data.nickname));
		PopUpWindowManager.Instance.setCallback(startFavoriteConnect);
	}
	
	void startFavoriteConnect ()
	{
		NwFavoritesRegist cmd = NetworkManager.instance.getNwFavoritesRegist();
		cmd.setCallBack(successFavoriteConnect,errorFavoriteConnect);
		cmd.execCmd ( _data.id );
	}
	
	void successFavoriteConnect ()
	{
		PopUpWindowManager.Instance.singleButtonPopup(string.Format(TextManager.getText("status_add_favorite_result"),_data.nickname));
		// Unlike the invite flow, the favorite button is hidden only when the result popup's
		// callback fires.
		PopUpWindowManager.Instance.setCallback(() => {
			favorite_button.setActive(false);
		});
	}
	
	void errorFavoriteConnect (NetworkManager.NetworkError error)
	{
		if( error == NetworkManager.NetworkError.INCONSISTENT )
		{
			NwFavoritesRegist.ErrorType errorType = NetworkManager.instance.getNwFavoritesRegist().getError();
			// The fallback key is used for any error type without its own case; ALREADY_REGISTER
			// and OVER_LIMIT map to their own warning texts.
			string errorMessageKey = "connect_error_parse";
			switch(errorType) {
			case NwFavoritesRegist.ErrorType.ALREADY_REGISTER:
				errorMessageKey = "warning_favorite_already";
				break;
			case NwFavoritesRegist.ErrorType.OVER_LIMIT:
				errorMessageKey = "warning_favorite_limit";
				break;
			}
			
			if(!string.IsNullOrEmpty(errorMessageKey)) {
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText(errorMessageKey));
			}
		}
	}

	//ギルドロード
	void loadGuild ()
	{
		// -1 is passed when the shown user has no guild.
		long guildId = ( _data.guild != null ) ? _data.guild.id : -1;
		SceneManager.instance.startTopConnect("Guild",true,null,null,guildId );
	}
	
	//IDコピー
	void pushID()
	{
		// Copies the displayed id with a "#U" prefix; for example, a displayed 12345 becomes
		// "#U12345".
		PluginManager.setClipBoard ("#U" + txt_id.Text );
	}
	
	//対戦
	void pushBattle()
	{
		// The opponent id and the two origin fields are set as static values on NwEnemyConfig
		// before the PvPTop scene load starts.
		NwEnemyConfig.cur_pvp_id = _data.id;
		NwEnemyConfig.from_webview = false;
		NwEnemyConfig.from_status = null;
		SceneManager.instance.startTopConnect("PvPTop",true,null,null);
	}
}
