/*
 * Shows a user's profile screen: the header values, a background color chosen by whether the
 * profile is the player's own, the StatusInfo panel, the introduction text, optional detail text,
 * the avatar and the equipped weapon deck. Start waits for GameController.is_ready. It then uses
 * cached data if either the normal or the alias user command holds any; otherwise it starts the
 * Status top connect. switchData picks which command's data every later step reads. The owner can
 * edit the introduction in a text field window, and the label changes only after the server
 * accepts the edit. The detail panel slides between two y positions.
 */
using UnityEngine;
using System.Collections;

public class StatusMain : SceneBoardBase
{
	public Color bg_player_color;
	public Color bg_friend_color;
	public LHSimpleSprite avatar_sprite;
	public float avatar_scale;
	public StatusHeader header_scr;
	public GameObject btn_edit;
	public MyPageCardManager card_manager;
	public SpriteText txt_introduce;

	/* ">> くわしく" ボタン */
	public GameObject drop_camera;
	public GameObject detail_button;

	/* くわしく中身 */
	public SpriteText txt_status_val;

	public StatusInfo info_obj;
	public GameObject status_detail;
	public LHButton window_touch;

	public float show_pos;
	public float close_pos;
	/// <summary>
	/// Whether the detail panel is currently open; it flips as soon as a slide starts.
	/// </summary>
	bool _is_show = false;
	/// <summary>
	/// Set while a detail slide is running, so pushDetail ignores taps until endMove clears it.
	/// </summary>
	bool _is_move = false;
	/// <summary>
	/// Holds the submitted introduction until the success callback copies it to the label; it is
	/// cleared on both success and error.
	/// </summary>
	string _tmp_set_intro = string.Empty;
	
	NwUserData _cmd_user_data = null;
	NwAliasUserData _cmd_alias_user_data = null;
	bool _is_alias = false;
	
	IEnumerator Start () {
		while (!GameController.is_ready) {
			yield return 0;
		}
		
		SoundManager.instance.playBgm(SoundManager.BgmType.SOUND_CUE_FLAG);

		FooterManager.instance.show();

		header_scr.initTitleHeader();

		// Read once here; it decides whether switchData returns the alias command's data for the
		// rest of the scene.
		_is_alias = SceneManager.instance.isExtensionLoad;

		_cmd_user_data = NetworkManager.instance.getNwUserData();
		_cmd_alias_user_data = NetworkManager.instance.getNwAliasUserData();
		
		//キャッシュの有無 //同画面からは起こらない
		if((_cmd_user_data.getData() == null) && (_cmd_alias_user_data.getData() == null))
		{
			//接続
			SceneManager.instance.startTopConnect("Status",true,null,null);
		}
		else
		{
			//セットのみ
			setData();
		}
	}

	public void startConnect ()
	{
		// Failures are ignored; setData runs only on success.
		_cmd_user_data.setCallBack(setData, (NetworkManager.NetworkError err) => { return; });
		_cmd_user_data.execCmd(-1);
	}

	//接続バージョン
	public void setData ()
	{
		NwDataUserData data = switchData();

		// Reads data.detail, so the data chosen by switchData must be present.
		header_scr.setInfo(data.composition_level, data.detail.gold);

		// The player's own profile gets the player color and the edit button. Other users get the
		// friend color and no edit button. Both cases wire the greet list to
		// startGreetListConnect.
		if(data.id == UserData.userId)
		{
			BackGroundManager.instance.change(BackGroundManager.BgType.Color,bg_player_color);
			info_obj.setData(data,startGreetListConnect);
			btn_edit.SetActive(true);
		}
		else
		{
			BackGroundManager.instance.change(BackGroundManager.BgType.Color,bg_friend_color);
			info_obj.setData(data,startGreetListConnect);
			btn_edit.SetActive(false);
		}
		
		txt_introduce.Text = data.detail.message;

		// Detail text is shown only when it is non-empty and differs from NwConfig.PARAM_NONE_STR;
		// otherwise the detail button and drop camera are hidden.
		if (!string.IsNullOrEmpty (data.status_detail) && data.status_detail != NwConfig.PARAM_NONE_STR) {
			txt_status_val.Text = data.status_detail;
		}
		else {
			detail_button.SetActive(false);
			drop_camera.SetActive(false);
		}

		//アバターセット
		_setAvatar(data);
		
		card_manager.setCards( data.default_user_equipment_deck.weapons );

		// With the greeting flag set, the load effect stays up until successGreetListConnect
		// releases it after the list arrives; otherwise it is released here.
		if( UserData.is_greeting_flag ) {
			info_obj.touchGreetList();
		} else {
			LoadEffectManager.instance.release();
		}
	}
	
	void _setAvatar(NwDataUserData data)
	{
		AssetBundleManager.instance.loadTexture(AssetType.IMAGE_AVATAR,data.job.avatar.id,data.job.avatar.job_avatar_image_version,this.gameObject,(Texture2D tex) => {
			// Offsets the sprite by the avatar's animation center. Example: a 200x300 texture with
			// center_x 80, center_y 120 and scale 1 gives the position (100-80, 120-150) = (20,
			// -30).
			avatar_sprite.transform.localPosition = new Vector3((tex.width*.5f) - data.job.avatar.animation.center_x, (data.job.avatar.animation.center_y - (tex.height*.5f))) * avatar_scale;
			avatar_sprite.SetTexture(tex,tex.width*avatar_scale,tex.height*avatar_scale);
		});
	}
	
	//紹介文変更
	public void showIntroWindow ()
	{
		string str = this.txt_introduce.text;
		// The window is prefilled with the current introduction. startIntroConnect receives the
		// submitted text and closeIntroWindow handles closing.
		TextFieldOptions options = new TextFieldOptions(
			TextManager.getText("status_intro_main")
			, true
			, 50
			, startIntroConnect
			, KeyboardType.DEFAULT
			, str
			, TextManager.getText("status_intro_sub")
			, closeIntroWindow);
		TextFieldManager.Instance.showWindow (false,options);
	}
	
	void startIntroConnect (string text)
	{
		NwUserDataChange cmd = NetworkManager.instance.getNwUserDataChange();
		cmd.setCallBack(successIntroConnect,errorIntroConnect);
		cmd.execCmd(text);
		// Kept so successIntroConnect can display the text that was sent.
		_tmp_set_intro = text;
	}
	
	void successIntroConnect ()
	{
		txt_introduce.Text = _tmp_set_intro;
		_tmp_set_intro = string.Empty;
		TextFieldManager.Instance.closeWindow();
	}
	
	void errorIntroConnect(NetworkManager.NetworkError error)
	{
		// On error the label keeps its old text and the window stays open.
		_tmp_set_intro = string.Empty;
	}
	
	void closeIntroWindow(string text)
	{
		TextFieldManager.Instance.closeWindow();
	}

	public void startGreetListConnect ( long userId )
	{
		NwGreetList cmd = NetworkManager.instance.getNwGreetList();
		cmd.setCallBack(successGreetListConnect,(NetworkManager.NetworkError err) => { return; } );
		cmd.execCmd(userId,100);
	}

	void successGreetListConnect()
	{
		// Clears the flag so a later setData does not reopen the list, and releases the effect
		// that setData left running.
		if (UserData.is_greeting_flag) {
			UserData.is_greeting_flag = false;
			LoadEffectManager.instance.release();
		}
		// The header advances with a flag saying whether the shown profile is the player's own.
		header_scr.nextPhase( switchData().id == UserData.userId );
	}

	NwDataUserData switchData()
	{
		return !_is_alias ? _cmd_user_data.getData() : _cmd_alias_user_data.getData();
	}

	void pushDetail ()
	{
		// Each accepted tap slides the panel to close_pos or show_pos over 0.5 seconds, and
		// endMove runs when the tween completes.
		if (!_is_move) {
			if (_is_show) {
				iTween.MoveTo (status_detail, iTween.Hash ("y", close_pos, "time", 0.5f, "oncompletetarget", this.gameObject, "oncomplete", "endMove"));
				_is_show = false;
			}
			else {
				iTween.MoveTo (status_detail, iTween.Hash ("y", show_pos, "time", 0.5f, "oncompletetarget", this.gameObject, "oncomplete", "endMove"));
				_is_show = true;
			}
			_is_move = true;
		}
	}

	void endMove ()
	{
		// window_touch is active only while the panel is open, and new taps are accepted again.
		window_touch.setActive (_is_show);
		_is_move = false;
	}
}
