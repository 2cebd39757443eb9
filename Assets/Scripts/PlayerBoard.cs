/*
 * Drives one row plate in a guild player list. setMemberData or setEntryOrInviteData fills the
 * row's texts, rank badge, master icon and avatar from a network record. Through setPlate, each
 * one also decides which of the left, right and post buttons show, and which touch method name
 * each button is given. The user id, nickname and entry id are stored when the row is filled. Each
 * touch handler later passes those values, plus the row's scroll index, to a delegate the owner
 * must have registered before the button can be pressed.
 */
using UnityEngine;

public class PlayerBoard : MonoBehaviour
{
	/// <summary>
	/// Picks the layout in setPlate and setMemberData. setEntryOrInviteData treats GUILD_ENTRY as
	/// agree/reject and any other mode as invite cancel.
	/// </summary>
	public enum PlateMode
	{
		RANKING = 0,
		REMOVE,
		GUILD_ENTRY,
		GUILD_INVITED,
		MEMBER,
		POST,
		POSTLIST,
		POST_DESCRIPTION,
	}

	/// <summary>
	/// Indexes into the string array loaded from the guild_player_btn text key, so that array needs
	/// at least five entries in this order.
	/// </summary>
	public enum BtnName
	{
		GREET = 0,
		REMOVE,
		REJECT,
		AGREE,
		CANCEL,
	}

	public enum BtnType
	{
		POSITIVE = 0,
		NEGATIVE,
	}


	public delegate void GuildNoChangeListDelegate(long id);	// 名前と引数はフレンドその他と同じだが、そちらと異なり対象情報の変更はない
	/// <summary>
	/// Receives a nickname, an id and the row's scroll item index. touchAgree and touchReject pass
	/// the entry id here, while touchRemove and touchCancelInvite pass the user id.
	/// </summary>
	public delegate void GuildChangeListDelegate(string name, long id, int idx);

	public LHScrollItem	scroll_item;

	public LHSimpleSprite		sprite;
	
	public LHSpriteManager rank_badge;

	public SpriteText 	title_text;
	public SpriteText 	level_text;
	public SpriteText 	name_text;
	public SpriteText 	guild_exp_num;
	public SpriteText 	guild_exp_title;
	public SpriteText 	guild_dmg_num;
	public SpriteText 	member_post_text;
	public SpriteText 	member_login_text;

	public SpriteText 	post_post_text;

	public GameObject	btn_left_obj;
	public GameObject	btn_right_obj;

	public GameObject	post_btn_obj;
	public GameObject	master_parts;

	/// <summary>
	/// Stored only in POST mode and handed to GuildManager by pushAccessPost; it stays null for
	/// rows filled in other modes.
	/// </summary>
	private NwDataGuildMemberList member_data;

	public GameObject member_text_object;
	public GameObject ranking_text_object;
	public GameObject post_text_object;

	public GameObject master_icon;

	public GameObject btn_grant;
	public GameObject btn_release;

	private	DefaultCallback								_access_delegate;
	private GuildNoChangeListDelegate					_greet_delegate;
	private GuildChangeListDelegate						_remove_delegate;
	private	GuildChangeListDelegate						_agree_delegate;
	private	PushPostRejectDel							_push_post_reject;
	private	GuildChangeListDelegate						_reject_delegate;
	private	GuildChangeListDelegate						_cancel_invite_delegate;
	/// <summary>
	/// These ids and the name are captured when a record is set and read later by the touch
	/// handlers.
	/// </summary>
	private	long										_user_id;
	private	long										_guild_id;
	private	string										_user_name;
	private	long										_entry_id;

	public delegate void PushPostRejectDel(long id);



	/// <summary>
	/// Both buttons get this GameObject as their callback object; the method name each button calls
	/// is chosen per mode in setPlate.
	/// </summary>
	void Start()
	{
		btn_left_obj.GetComponent<LHButton>().cb_object = gameObject;
		btn_right_obj.GetComponent<LHButton>().cb_object = gameObject;
	}

	/// <summary>
	/// Unlike the other button setters, this one does not call SetActive(true), so the right button
	/// keeps whatever active state it already had.
	/// </summary>
	void setGreetBtn(ref string[] txts)
	{
		btn_right_obj.GetComponent<LHButton>().cb_push_method = "touchGreet";
		btn_right_obj.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.BLUE);
		btn_right_obj.GetComponent<LHText>().setTextValue(txts[(int)BtnName.GREET]);	
	}

	void setCancelBtn(ref string[] txts)
	{
		btn_right_obj.SetActive(true);

		btn_right_obj.GetComponent<LHButton>().cb_push_method = "touchCancelInvite";
		btn_right_obj.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.GRAY);
		btn_right_obj.GetComponent<LHText>().setTextValue(txts[(int)BtnName.CANCEL]);
	}

	void setAgreeBtn(ref string[] txts)
	{
		btn_left_obj.SetActive(true);

		btn_left_obj.GetComponent<LHButton>().cb_push_method = "touchAgree";
		btn_left_obj.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.BLUE);
		btn_left_obj.GetComponent<LHText>().setTextValue(txts[(int)BtnName.AGREE]);
	}

	void setRejectBtn(ref string[] txts)
	{
		btn_right_obj.SetActive(true);

		btn_right_obj.GetComponent<LHButton>().cb_push_method = "touchReject";
		btn_right_obj.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.GRAY);
		btn_right_obj.GetComponent<LHText>().setTextValue(txts[(int)BtnName.REJECT]);
	}

	void setRemoveBtn(ref string[] txts)
	{
		btn_right_obj.SetActive(true);

		btn_right_obj.GetComponent<LHButton>().cb_push_method = "touchRemove";
		btn_right_obj.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.GRAY);
		btn_right_obj.GetComponent<LHText>().setTextValue(txts[(int)BtnName.REMOVE]);
	}

	/// <summary>
	/// The master icon is hidden first, and setMemberData shows it again afterwards for non-ranking
	/// rows. REMOVE, GUILD_ENTRY and GUILD_INVITED do not touch post_btn_obj, so their callers hide
	/// it themselves.
	/// </summary>
	void setPlate(PlateMode mode)
	{
		master_icon.SetActive(false);

		// Reloaded on every call and indexed by BtnName.
		string[] txts = TextManager.getArrText("guild_player_btn");

		switch (mode)
		{
			case PlateMode.RANKING:
				btn_left_obj.SetActive(false);
				post_btn_obj.SetActive(false);

				setGreetBtn(ref txts);
				break;

			case PlateMode.REMOVE:
				btn_left_obj.SetActive(false);

				setRemoveBtn(ref txts);
				break;

			// Entry requests show agree on the left and reject on the right.
			case PlateMode.GUILD_ENTRY:
				setAgreeBtn(ref txts);
				setRejectBtn(ref txts);
				break;

			case PlateMode.GUILD_INVITED:
				btn_left_obj.SetActive(false);
				setCancelBtn(ref txts);
				break;

			case PlateMode.MEMBER:
				btn_left_obj.SetActive(false);
				btn_right_obj.SetActive(false);
				post_btn_obj.SetActive(false);
				break;

			// POST and POSTLIST share one button layout: only the post button shows.
			case PlateMode.POST:
				btn_left_obj.SetActive(false);
				btn_right_obj.SetActive(false);
				post_btn_obj.SetActive(true);
				break;

			case PlateMode.POSTLIST:
				btn_left_obj.SetActive(false);
				btn_right_obj.SetActive(false);
				post_btn_obj.SetActive(true);
				break;

			case PlateMode.POST_DESCRIPTION:
				btn_left_obj.SetActive(false);
				btn_right_obj.SetActive(false);
				post_btn_obj.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// Plays badge frame idx for the top three rows (0 to 2); any larger index leaves the badge as
	/// it was.
	/// </summary>
	void set_badge(int idx)
	{
		if (idx > 2) return;
		rank_badge.PlayAnim(0, idx);
	}

	/// <summary>
	/// exp and maxDamage default to 0. Level is prefixed, e.g. level 12 shows "Lv.12".
	/// </summary>
	void setParam(string award, int level, string name, int exp = 0, int maxDamage = 0)
	{
		title_text.Text 	= award;
		level_text.Text 	= "Lv." + level;
		name_text.Text 		= name;
		guild_exp_num.Text 	= exp.ToString();
		guild_dmg_num.Text 	= maxDamage.ToString();
	}

	void setMemberParam(string award, string name, int level, string post, string login)
	{
		title_text.Text = award;
		name_text.Text =  name;
		level_text.Text =  "Lv." + level;
		member_post_text.Text = post;
		// A null or empty login shows the literal "Empty"; anything else is formatted by
		// TimeManager as year/month/day.
		if( !string.IsNullOrEmpty(login))
		{
			member_login_text.Text = TimeManager.getFormatDateTimeString(login,"yyyy/MM/dd");
		}
		else
		{
			member_login_text.Text = "Empty";
		}
	}

	void setPostParam(string award, string name, int level, string post)
	{
		title_text.Text = award;
		name_text.Text = name;
		level_text.Text = "Lv." + level;
		post_post_text.Text = post;
	}

	void setPostListParam(string award, string name, int level, string post)
	{
		title_text.Text =  award;
		name_text.Text =  name;
		level_text.Text =  "Lv." + level;
		post_post_text.Text =  "TestPost";
	}

	/// <summary>
	/// setPlate runs first, so the per-mode panels, badge, master icon, REMOVE rule and own-row
	/// overrides below can overwrite its button choices. Only the RANKING, MEMBER, POST, POSTLIST,
	/// POST_DESCRIPTION and REMOVE cases fill panels here.
	/// </summary>
	public void setMemberData(NwDataGuildMemberList data, PlateMode mode, bool isMaster, int index)
	{
		setPlate(mode);

		_user_id		= data.user.id;
		_user_name		= data.user.nickname;

		switch (mode)
		{
			case PlateMode.RANKING:
				member_text_object.SetActive(false);
				ranking_text_object.SetActive(true);
				post_text_object.SetActive(false);

				setParam(	data.user.award,
				            data.user.level,
				            data.user.nickname,
							data.guild_exp,
							data.user.max_damage );
				break;

			case PlateMode.MEMBER:
				member_text_object.SetActive(true);
				ranking_text_object.SetActive(false);
				post_text_object.SetActive(false);

				setMemberParam(	data.user.award,
				               data.user.nickname,
				               data.user.level,
				               data.post_name,
							   data.last_login );
				break;
				
			case PlateMode.POST:
				member_text_object.SetActive(false);
				ranking_text_object.SetActive(false);
				post_text_object.SetActive(true);
				
				// Kept only here, for pushAccessPost.
				member_data = data;

				setPostParam(	data.user.award,
				               	data.user.nickname,
				               	data.user.level,
							    data.post_name );

				// The grant and release buttons follow the flags in the member record.
				btn_grant.SetActive(data.grant_role_flg);
				btn_release.SetActive(data.revok_role_flg);
				break;

			case PlateMode.POSTLIST:
				member_text_object.SetActive(false);
				ranking_text_object.SetActive(false);
				post_text_object.SetActive(true);
				
				setPostParam(	data.user.award,
				               	data.user.nickname,
				               	data.user.level,
								data.post_name	);
				break;
			// Only switches the panels, so no texts are filled for this mode.
			case PlateMode.POST_DESCRIPTION:
				member_text_object.SetActive(false);
				ranking_text_object.SetActive(false);
				post_text_object.SetActive (true);

				break;
			case PlateMode.REMOVE:
				member_text_object.SetActive(true);
				ranking_text_object.SetActive(false);
				post_text_object.SetActive(false);

				// setPlate leaves the post button alone in REMOVE mode, so it is hidden here.
				post_btn_obj.SetActive(false);
				setMemberParam(	data.user.award,
				               data.user.nickname,
				               data.user.level,
				               data.post_name,
							   data.last_login );
				break;
		}

		// The badge shows only on ranking rows at indexes 0, 1 and 2. For example, index 1 plays
		// frame 1, while index 3 or any non-ranking row hides the badge.
		if (index < 3)
		{
			if (mode == PlateMode.RANKING)
			{
				rank_badge.gameObject.SetActive(true);
				rank_badge.PlayAnim(0, index);
			}
			else rank_badge.gameObject.SetActive(false);
		}
		else rank_badge.gameObject.SetActive(false);

		// On non-ranking rows the icon shows for a master or sub-master. Frame 0 is used for the
		// master and frame 1 otherwise.
		if(mode != PlateMode.RANKING)
		{
			master_parts.SetActive(false);
			master_icon.SetActive(data.is_master || data.is_sub_master);
			
			// ギルドマスターはMasterButtonと表示したい
			master_icon.GetComponent<LHSpriteManager>().setAnim(0 , (data.is_master ? 0 : 1));
		}

		// In REMOVE mode no remove button is offered on the master's row.
		if (mode == PlateMode.REMOVE)
		{
			btn_right_obj.SetActive(! data.is_master);
		}

		// Overrides for the viewer's own row: greet and other action buttons are hidden, while
		// POST and POSTLIST keep the post button. REMOVE and the entry modes get no override here.
		if (_user_id == UserData.userId)
		{
			switch (mode)
			{
				case PlateMode.MEMBER:
					btn_right_obj.SetActive(false);
					btn_left_obj.SetActive(false);
					post_btn_obj.SetActive(false);
					break;
				case PlateMode.RANKING:
					btn_right_obj.SetActive(false);
					post_btn_obj.SetActive(false);
					break;
				case PlateMode.POST:
					btn_right_obj.SetActive(false);
					btn_left_obj.SetActive(false);
					post_btn_obj.SetActive(true);
					break;
				case PlateMode.POSTLIST:
					btn_right_obj.SetActive(false);
					btn_left_obj.SetActive(false);
					post_btn_obj.SetActive(true);
					break;
			}
		}

		// The avatar loads asynchronously, and setTexture applies it when it arrives.
		AssetBundleManager.instance.loadTexture(AssetType.JobAvatar, data.user.job_avatar_id, data.user.avatar_image_version, gameObject, setTexture);
	}

	/// <summary>
	/// Overloads are chosen by delegate type: the one-argument type sets the greet callback.
	/// </summary>
	public void setDelegate(GuildNoChangeListDelegate del)
	{
		_greet_delegate = del;
	}

	/// <summary>
	/// The three-argument type sets the same field as setRemoveMode.
	/// </summary>
	public void setDelegate(GuildChangeListDelegate del)
	{
		_remove_delegate = del;
	}

	/// <summary>
	/// Unlike setMemberData, setPlate runs after the texts and the avatar request here. The exp
	/// texts are hidden right after, so the constant 100 passed as exp is not shown. In GUILD_ENTRY
	/// mode del1 handles agree and del2 handles reject; any other mode stores del1 as the invite
	/// cancel and ignores del2.
	/// </summary>
	public void setEntryOrInviteData(NwDataGuildEntriesList data, PlateMode mode, GuildChangeListDelegate del1, GuildChangeListDelegate del2)
	{
		rank_badge.gameObject.SetActive(false);
		master_parts.SetActive(false);

		setParam(data.user.award, data.user.level, data.user.nickname, 100, data.user.max_damage);

		AssetBundleManager.instance.loadTexture(AssetType.JobAvatar, data.user.job_avatar_id, data.user.avatar_image_version, gameObject, setTexture);
		setPlate(mode);
		
		_user_id		= data.user.id;
		_user_name		= data.user.nickname;
		_entry_id		= data.id;

		if (mode == PlateMode.GUILD_ENTRY) 
		{
			_agree_delegate = del1;
			_reject_delegate = del2;
		}
		else 
		{
			_cancel_invite_delegate = del1;
		}

		guild_exp_num.gameObject.SetActive(false);
		guild_exp_title.gameObject.SetActive(false);

		member_text_object.SetActive(false);
		post_text_object.SetActive(false);
		post_btn_obj.SetActive(false);
	}

	private void setTexture(Texture2D tex)
	{
		sprite.SetTexture(tex ,sprite.width ,sprite.height);
	}

	public void setAccessDelegate(DefaultCallback del)
	{
		_access_delegate = del;
	}

	/// <summary>
	/// Needs a GuildTop object with a GuildManager in the scene. It asks for the post list of this
	/// row's user, then hands over the access callback and the POST-mode record, which is null for
	/// rows filled in other modes.
	/// </summary>
	void pushAccessPost()
	{
		GuildManager man = GameObject.Find("GuildTop").GetComponent<GuildManager>();
		man.cb_postList(_user_id);
		man.setDelegate(_access_delegate, member_data);
	}

	/// <summary>
	/// Passes only the user id, and requires setDelegate with the one-argument type to have been
	/// called.
	/// </summary>
	public void touchGreet()
	{
		_greet_delegate(_user_id);
	}

	/// <summary>
	/// Also passes the row's current scroll index, read at press time rather than at fill time.
	/// </summary>
	public void touchAgree()
	{
		// エントリーは別IDも持っているので、通知
		_agree_delegate(_user_name, _entry_id, scroll_item.item_idx);
	}

	public void touchReject()
	{
		// エントリーは別IDも持っているので、通知
		_reject_delegate(_user_name, _entry_id, scroll_item.item_idx);
	}

	/// <summary>
	/// Passes the user id rather than an entry id, even though setEntryOrInviteData also stores an
	/// entry id.
	/// </summary>
	public void touchCancelInvite()
	{
		_cancel_invite_delegate(_user_name, _user_id, scroll_item.item_idx);
	}

	public void setRemoveMode(GuildChangeListDelegate del)
	{
		_remove_delegate = del;
	}

	public void touchRemove()
	{
		_remove_delegate(_user_name, _user_id, scroll_item.item_idx);
	}

	// ステータスを表示するためだけの呼出し
	public void loadStatus()
	{
		// Opens the Status scene for this row's user id.
		SceneManager.instance.startTopConnect("Status", true, null, null, _user_id, false);
	}

	// コールバック登録、呼出し
	public void setPushPostRejectDel(PushPostRejectDel del)
	{
		_push_post_reject = del;
	}

	/// <summary>
	/// Requires setPushPostRejectDel to have been called first.
	/// </summary>
	public void pushPostReject()
	{
		_push_post_reject(_user_id);
	}
}
