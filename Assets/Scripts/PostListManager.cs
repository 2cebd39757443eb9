/*
 * Builds the guild post list screen. createList reads post records from a network command and
 * instantiates one PostBoard per record into the scroll list; in grant mode it wires each board's
 * grant button to a confirmation popup. The target member (from setBoardStatus), the guild id
 * (from createList) and the chosen post name and kind (from the popup) are kept in fields, so
 * setData, setBoardStatus and createList must run before a grant is confirmed. Confirming sends
 * the set-post request, and success shows a result popup whose button calls backPhase on
 * GuildManager.
 */
using System;
using UnityEngine;

public class PostListManager : SceneBoardBase {

	public LHScrollList	scroll_list;
	public GameObject	post_board;

	// ギルドマスター情報表示用
	public SpriteText	title_txt;
	public SpriteText	name_txt;
	public SpriteText	level_txt;
	public SpriteText	post_txt;
	public LHSimpleSprite			sprite;

	public GameObject 				master_icon;

	public GameObject grant_board;
	public GameObject message_board;

	//--------------------------------------------
	// 内部で利用してる変数
	//--------------------------------------------
	//投稿を見る者か付与する者か
	private PostBoard.PlateMode plate_mode;
	//投稿一覧コマンド
	private NwGuildPostList _post_list_cmd;
	//役職付与のコマンド
	private NwGuildPostSetList _post_set_cmd;

	//役職付与することになった人物のID
	private long _select_user_id;

	private long				_guild_id;

	//役職付与することになった人物の名前
	private string _select_post_name;

	//役職付与の種類(文字列)
	private string _select_post_kind;

	// ステータス 通常
	private	static	DefaultCallback			om;

	public PopUpWindow		popup;
	
	//--------------------------------------------
	public void setData(PostBoard.PlateMode mode)
	{
		// Must be called before createList, which reads plate_mode for every row.
		plate_mode = mode;

	}

	//--------------------------------------------
	public void createList(bool is_set = false)
	{

		NwDataPostListData[] datas;

		// is_set picks the post-set command, otherwise the post-list command; either one supplies
		// both the records and the viewer's guild id.
		if(is_set)
		{
			_post_set_cmd = NetworkManager.instance.getNwGuildPostSetList();
			datas = _post_set_cmd.getData();
			_guild_id 		= _post_set_cmd.getViewer().guild.id;
		}
		else
		{
			_post_list_cmd = NetworkManager.instance.getNwGuildPostList();
			datas = _post_list_cmd.getData();
			_guild_id 		= _post_list_cmd.getViewer().guild.id;
		}

		// An empty array adds no rows.
		int count = datas.Length;

		for (int i = 0 ; i < count ; ++i)
		{
			GameObject obj = Instantiate(post_board) as GameObject;
			PostBoard man = obj.GetComponent<PostBoard>();
			//オブジェクト自体のパラメータセット
			man.setMemberData(i, datas[i]);
			scroll_list.addItem(obj.GetComponent<LHScrollItem>(), -1);
			
			// Description rows hide the grant button and get no delegate, so they never open the
			// confirm popup.
			if(plate_mode == PostBoard.PlateMode.DESCRIPTION)
			{
				man.grant_button.SetActive(false);
				continue;
			}
			//付与用オブジェクト→役職付与guildPost、適用の条件か否かでボタンの表示非表示
			man.grant_button.SetActive(datas[i].grant_flg);

			//ダイアログウィンドウ表示登録
			man.setDelegate(showPurgeConfirmWindow);

		}
	}

	/// <summary>
	/// Records the target user id that startPostSetConnect later sends, and shows that member's
	/// texts and avatar.
	/// </summary>
	public void setBoardStatus(NwDataGuildMemberList data)
	{
		_select_user_id			= data.user.id;
		title_txt.Text			= data.user.award.ToString();
		name_txt.Text			= data.user.nickname.ToString();
		level_txt.Text			= "Lv." + data.user.level.ToString();
		post_txt.Text			= data.post_name;
		AssetBundleManager.instance.loadTexture( AssetType.JobAvatar ,
		                                         data.user.job_avatar_id , 
		                                         data.user.avatar_image_version, 
		                                         gameObject, setTexture);
	}
	
	private void setTexture(Texture2D tex)
	{
		sprite.SetTexture(tex ,sprite.width ,sprite.height);
	}

	//true:役職付与 : false:投稿一覧
	public void setTopBoard(bool isGrant)
	{
		if(isGrant)
		{
			grant_board.SetActive(true);
			message_board.SetActive(false);
		}
		else
		{
			grant_board.SetActive(false);
			message_board.SetActive(true);
			message_board.GetComponent<CharaMsgBoard>().setText(TextManager.getText("message_guild_post"));
		}
	}

	
	
	
	//PurgeConfirmWindow
	//--------------------------------------------
	private void showPurgeConfirmWindow(string name , string kind)
	{
		// Name and kind are stored because the popup callbacks take no arguments.
		_select_post_name = name;
		_select_post_kind = kind;

		// The localized template receives the post name as {0}.
		string txt = string.Format(TextManager.getText("guild_grant_confrim"), _select_post_name);
		
		//ポップアップウィンドウの表示 ダブルタイプ、メインテキスト、
		PopUpWindowManager.Instance.doubleButtonPopup(txt, true, Vector2.zero, Vector2.zero);
		//ポップアップウィンドウのボタンのテキストを指定
		PopUpWindowManager.Instance.setButtonText(
			TextManager.getText("guild_grant_positive"), 
			TextManager.getText("guild_grant_negative"));
		
		// プラスマイナスのボタンに処理を登録
		PopUpWindowManager.Instance.setCallback(
			// プラス処理
			startPostSetConnect, 
			// マイナス処理
			() =>
			{
				scroll_list.is_enabled = true;
			}
		);
		// The list is disabled while the popup is open. Cancel re-enables it, and so does
		// successPurgeConnect.
		scroll_list.is_enabled = false;
	}
	
	//====================================
	// 付与コマンドインスタンス生成
	private void startPostSetConnect()
	{
		
		NwGuildSetPost cmd = NetworkManager.instance.getNwGuildSetPost();
		cmd.setCallBack(successPurgeConnect,
		                (err)=>{

			// Only INCONSISTENT errors show a message here. The text key is "error_post_" plus the
			// command's error name in lower case.
			if(err == NetworkManager.NetworkError.INCONSISTENT)
			{
				string errorMessageKey = "error_post_" + cmd.getError().ToString().ToLower();
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText(errorMessageKey), true,Vector2.zero,Vector2.zero);
			}

		});
		//ギルドID・役職付与する人物のID・役職付与IDで、付与コマンドリクエスト
		cmd.execCmd(_guild_id, _select_user_id, _select_post_kind);
	}
	
	//====================================
	// 付与成功 よって戻る
	private void successPurgeConnect()
	{
		
		string message = string.Format(TextManager.getText("guild_grant_result"), _select_post_name);
		
		//ポップアップウィンドウのボタンのコールバック指定
		PopUpWindowManager.Instance.setCallback
			(
				// プラス処理
				()=>
				{	
				GuildManager man = GameObject.Find("GuildTop").GetComponent<GuildManager>();
					man.backPhase();
				},
				null
				);

		PopUpWindowManager.Instance.singleButtonPopup(message, true, Vector2.zero, Vector2.zero);
		scroll_list.is_enabled = true;
	}

	
}
