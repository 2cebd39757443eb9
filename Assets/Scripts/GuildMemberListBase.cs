/*
 * Builds a paged, scrollable list of guild member boards and wires each board's actions to match
 * the plate mode. setData must run first, because it caches the guild data, plate mode and member
 * count that createList and the handlers read. createList(true) clears the list and starts a new
 * paging run, and createList(false) appends the next batch. loadMore requests another batch and
 * appends it through successLoadConnect. Greeting, purge and post-reject actions show popups and
 * send network commands. After a purge or a reject, the list refetches members from 0 and rebuilds
 * from scratch.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
// 説明		: ギルドメンバーリスト基盤クラス
// 機能概要 : ギルドのメンバーを一覧で表示する
// 作成日	: 2014/6/25
//-----------------------------------------------------------------------------
public class GuildMemberListBase : SceneBoardBase
{
    public LHScrollList scroll_list;
	public PlayerBoard player_board;
	public LHButton btn_load_prefab;
	public SpriteText txt_guild_name;
	public SpriteText txt_guild_level;
	public SpriteText txt_guild_member;

	// 加入時の説明ボタン(私の招待状のみ使用)
	public GameObject post_button;

	public LHText title_text;

	/// <summary>
	/// Delegate set by setDelegate and passed to GuildManager in PostDescription; in MEMBER mode
	/// createList stores endCallback here.
	/// </summary>
	private DefaultCallback testdel;

	protected LHButton _btn_load;
	/// <summary>
	/// Rows received since the last createList(true), compared with total_results to decide when
	/// paging is over.
	/// </summary>
	protected int 		_count;
	/// <summary>
	/// Index given to the next board and sent with each load request. createList(true) does not
	/// reset it, so callers set it to 0 before a rebuild (cbPurge, cbPostSetDel, ResetLastIndex).
	/// </summary>
	protected int 		_last_index;
	protected int 		_disp_member_num;
	/// <summary>
	/// True once every result has been received; it stops loadMore and hides the load button.
	/// </summary>
	protected bool		_is_over;
	/// <summary>
	/// Limits the load-more button to one creation per rebuild.
	/// </summary>
	protected bool		_is_button_create;	
	private NwDataGuildData _guild_data;
	private PlayerBoard.PlateMode _plate_mode;
	private long _select_user_id;
	private string _select_user_name;
	private int _member_count;
	//-----------------------------------------------------------------------------
	// 説明	: データをセットする
	// 引数	: plateMode 	項目のモード
	//      : flg : リロードさせるかさせないか
	//-----------------------------------------------------------------------------
	public void setData(PlayerBoard.PlateMode plateMode, bool flg = false)
	{
		_plate_mode = plateMode;

        _guild_data = NetworkManager.instance.getNwGuildData().getData();

		// With flg true the caller has already set _member_count (cbPurge sets it from the
		// refreshed command), so the cached count is kept rather than re-read.
		if(flg == false)
		{
			_member_count = NetworkManager.instance.getNwGuildMemberList().member_cnt;
		}
		// ギルド情報をセット
		txt_guild_name.Text = _guild_data.name;
		txt_guild_level.Text = string.Format(TextManager.getText("guild_level_label"), _guild_data.level);
		// 現在の参加者数を表示
		txt_guild_member.Text = string.Format( TextManager.getText("guild_member_num_label"), _member_count, _guild_data.max_member_count );
		
		_disp_member_num = _guild_data.member_count;

		if (_plate_mode == PlayerBoard.PlateMode.MEMBER)
		{
			// 私の招待状なら入る
			if (post_button != null)
			{
				post_button.SetActive(true);
			}
		}
		else
		{
			//私の招待状以外なら出さない
			if (post_button != null)
			{
				post_button.SetActive(false);
			}
			
			// Only RANKING changes the title; other modes that are not MEMBER keep the existing
			// title.
			if (_plate_mode == PlayerBoard.PlateMode.RANKING)
			{
				title_text.setTextValue( TextManager.getText("guild_plate_member_ranking") );
			}
		}

        scroll_list.is_enabled = true;
	}

	//-----------------------------------------------------------------------------
	// 説明	: リスト作成
	// 引数	: isFirst	最 初 か ど う か
	//-----------------------------------------------------------------------------
	public void createList(bool isFirst)
	{
		// 初回
		if (isFirst)
		{
			// A first call resets the paging state and clears the list; _last_index is left to the
			// caller.
			_count				= 0;
			_is_button_create 	= false;
			_is_over 			= false;

            scroll_list.clearList();
		}

		NwDataGuildMemberList[] memberList = NetworkManager.instance.getNwGuildMemberList().getData();

		if (memberList != null)
		{
			int length = memberList.Length;
			
			if (_is_over == false)
			{					
				// Example: with total_results 25 and batches of 10, _count goes 10, 20, 25. The
				// third batch sets _is_over and hides the load button.
				_count += length;

				if (_count >= NetworkManager.instance.getNwGuildMemberList().total_results)
				{
					_is_over = true;

					// _btn_load is still null during the first batch, because it is created
					// further down, so this check is needed.
					if (_btn_load)
					{
						_btn_load.setActive(false);
					}
				}
			}

			for (int i = 0; i < length; ++i)
			{
				PlayerBoard	board = Instantiate(player_board) as PlayerBoard;                                                                                                                                           
				// A board is flagged as master when its user id equals the guild master's id;
				// _last_index gives its position.
				board.setMemberData( memberList[i], _plate_mode, (_guild_data.master_user.id == memberList[i].user.id), _last_index); 

				// REMOVE boards open the purge confirmation, POST boards get the end and reject
				// callbacks, and other modes open the greeting window. MEMBER mode instead stores
				// endCallback on this list through setDelegate, for PostDescription to pass on,
				// and gives the board no delegate.
				if(_plate_mode == PlayerBoard.PlateMode.REMOVE)
				{
					board.setDelegate(showPurgeConfirmWindow);
				}
				else if(_plate_mode == PlayerBoard.PlateMode.POST)
				{
					board.setAccessDelegate(endCallback);
					board.setPushPostRejectDel(cbPostSetDel);
				}
				else if (_plate_mode == PlayerBoard.PlateMode.MEMBER)
				{
					// 一覧を消してGuildSettingTopに戻らせる
					setDelegate(endCallback);
				}
				else
				{
					board.setDelegate(showGreetWindow);
				}

				// Post-increment gives each board the next index, so _last_index ends up equal to
				// the number of boards added since the last reset.
				scroll_list.addItem(board.GetComponent<LHScrollItem>(), _last_index++);
			}

			// もっと見るボタン処理
			if (!_is_button_create)		
			{
				_is_button_create = true;

				// If the first batch already holds every result, no load button is made, and the
				// flag stays set so later calls never create one.
				if (_is_over)
				{
					return;
				}

				_btn_load = Instantiate(btn_load_prefab) as LHButton;
				_btn_load.cb_object		= this.gameObject;
				_btn_load.cb_push_method= "loadMore";	
				
				// The button is added with index -1 instead of a board position.
				scroll_list.addItem(_btn_load.GetComponent<LHScrollItem>(), -1);
			}
		}

        scroll_list.is_enabled = true;
    }

    public void loadMore()
    {
		if (!_is_over)
		{
			NwGuildMemberList cmd = NetworkManager.instance.getNwGuildMemberList();
			cmd.setCallBack(successLoadConnect, (CmdFailedCallBack)((err) => { }));
			NwDataGuildData _guild_data = NetworkManager.instance.getNwGuildData().getData();
			// Sends the cached guild id, 10, the current _last_index and a flag that is true only
			// in RANKING mode. successLoadConnect appends the result via createList(false); a
			// failure does nothing.
			cmd.execCmd(_guild_data.id, 10, _last_index, _plate_mode == PlayerBoard.PlateMode.RANKING);
		}
   }
   
	private void successLoadConnect()
	{
		createList(false);
	}

	//-----------------------------------------------------------------------------
	// 説明	: グリーティングワード表示ウィンドウ
	// 引数	: id	ユーザID
	//-----------------------------------------------------------------------------
	private void showGreetWindow(long id)
	{
		_select_user_id = id;

        // Scrolling is disabled while the greeting window is open. The cancel lambda and
        // closeTextWindow turn it back on.
        TextFieldManager.Instance.showGreetingWindow(TextManager.getText("greet_title"), _select_user_id, successGreetConnect, (inputText) => { this.scroll_list.is_enabled = true; });

        this.scroll_list.is_enabled = false;
	}

	//-----------------------------------------------------------------------------
	// 説明	: グリーティングワード通信成功
	// 引数	: txt	付帯文
	//-----------------------------------------------------------------------------
	private void successGreetConnect(string txt)
	{
		NwDataGreetAction res = NetworkManager.instance.getNwGreetAction().getData();

		int tmpPt = res.added_gacha_point;
		// Example: added_gacha_point 30 and got_gacha_point 20 give point 10, and the message is
		// formatted with 10 and 30.
		int point = tmpPt - res.got_gacha_point;

		string resultTxt = string.Format(TextManager.getText("greet_result"), point, tmpPt);
		
		PopUpWindowManager.Instance.singleButtonPopup(resultTxt, true);
		// Closing the result popup closes the greeting window and turns scrolling back on.
		PopUpWindowManager.Instance.setCallback(() => closeTextWindow(), null);
	}
	
	//-----------------------------------------------------------------------------
	// 説明	: グリーティングワード通信失敗
	// 引数	: error	エラー種類
	//-----------------------------------------------------------------------------
	private void errorGreetConnect(NetworkManager.NetworkError error)
	{
		this.scroll_list.is_enabled = true;
	}

	//-----------------------------------------------------------------------------
	// 説明	: テキストウィンドウを閉じる
	//-----------------------------------------------------------------------------
	private void closeTextWindow()
	{
		TextFieldManager.Instance.closeWindow();
        this.scroll_list.is_enabled = true;
	}

	//-----------------------------------------------------------------------------
	// 説明	: 追放確認ウィンドウを出す
	// 引数	: name		対象者の名前
	// 引数	: userId	対象者のユーザID
	// 引数	: idx 		リスト内インデックス
	//-----------------------------------------------------------------------------
	private void showPurgeConfirmWindow(string name, long userId, int idx)
	{
		// The name and id are kept for startPurgeConnect and for the success message, which run
		// later from popup callbacks.
		_select_user_name	= name;
		_select_user_id		= userId;
		
		string msg = string.Format( TextManager.getText("guild_remove_confirm"), name);
		PopUpWindowManager.Instance.doubleButtonPopup(msg, true);
		PopUpWindowManager.Instance.setCallback(() => startPurgeConnect(), null);
	}

	//-----------------------------------------------------------------------------
	// 説明	: 追放通信
	//-----------------------------------------------------------------------------
	private void startPurgeConnect()
	{
		// Scrolling stays off until the list is rebuilt or an error other than INCONSISTENT turns
		// it back on.
		this.scroll_list.is_enabled = false;
		NwGuildMemberPurge cmd = NetworkManager.instance.getNwGuildmemberPurge();
		cmd.setCallBack(successPurgeConnect, errorPurgeConnect);
		cmd.execCmd(this._guild_data.id, this._select_user_id);
	}
	
	//-----------------------------------------------------------------------------
	// 説明	: 追放通信成功
	//-----------------------------------------------------------------------------
	private void successPurgeConnect()
	{
		string msgText = string.Format(TextManager.getText("guild_remove_result"), this._select_user_name);
		PopUpWindowManager.Instance.singleButtonPopup(msgText, true);
		PopUpWindowManager.Instance.setCallback(() => cbPurge());

	}

	private void cbPurge()
	{
		// Runs the member list command again from 0. On success it refreshes the count label, sets
		// GuildManager.IsReload and rebuilds the list in REMOVE mode. Failures are ignored.
		NwGuildMemberList cmd = NetworkManager.instance.getNwGuildMemberList();
		cmd.setCallBack(() =>
		{
			txt_guild_member.Text = string.Format(TextManager.getText("guild_member_num_label"), cmd.member_cnt, _guild_data.max_member_count);

			// MemberList更新後にリスト再構築処理を行う
			GuildManager.IsReload = true;
			// Order matters: _last_index must be 0 before createList(true), and _member_count must
			// be set before setData(REMOVE, true), because that call skips re-reading it.
			this._last_index = 0;
			this._member_count = cmd.member_cnt;
			setData(PlayerBoard.PlateMode.REMOVE, true);
			createList(true);
		}, (error) =>
		{
		});
		cmd.execCmd(_guild_data.id, 10 , 0);
		
	}

	//-----------------------------------------------------------------------------
	// 説明	: 追放通信失敗
	// 引数	: error	エラー種類
	//-----------------------------------------------------------------------------
	private void errorPurgeConnect(NetworkManager.NetworkError error)
	{
        if (error == NetworkManager.NetworkError.INCONSISTENT)
        {
            NwGuildMemberPurge.ErrorType errorType = NetworkManager.instance.getNwGuildmemberPurge().getError();
            // An INCONSISTENT error maps to a text key made of the prefix plus the purge error
            // type's name in lower case. Closing the popup rebuilds the list as after a success.
            string msgText = TextManager.getText("error_guild_purge_" + errorType.ToString().ToLower());
            PopUpWindowManager.Instance.singleButtonPopup(msgText, true);
			// MemberList更新によるリスト再構築を行う
			PopUpWindowManager.Instance.setCallback(() => cbPurge());
        }
        else
        {
            // Other errors only turn scrolling back on.
            this.scroll_list.is_enabled = true;
        }
	}

	public void setDelegate(DefaultCallback del)
	{
		testdel = del;
	}

	private void endCallback()
	{
		// 一覧画面を消してGuildSettingTopに戻らせる
		outAnim(null, string.Empty);
	}

	public void PostDescription()
	{
		// 加入時のギルドメンバ説明ページに飛ばす
		GuildManager par = GameObject.Find("GuildTop").GetComponent<GuildManager>();
		// Looks up the object named GuildTop when called, so that object must exist and carry a
		// GuildManager.
		par.cb_postlist_description();
		// Passes whatever setDelegate last stored, which is endCallback in MEMBER mode.
		par.setDelegate(testdel);
	}

	private void cbPostSetDel(long userId)
	{
        // Asks for confirmation with custom yes/no labels; only the yes callback sends the
        // command.
        PopUpWindowManager.Instance.doubleButtonPopup(TextManager.getText("guild_post_dissolve"), true);
        PopUpWindowManager.Instance.setButtonText(
            TextManager.getText("guild_post_btn_yes"),
            TextManager.getText("guild_post_btn_no")
            );
        PopUpWindowManager.Instance.setCallback(() =>
        {
            NwGuildSetPost ngsp = NetworkManager.instance.getNwGuildSetPost();
            ngsp.setCallBack(() =>
            {
                // GuildMemberList
                NwGuildMemberList cmd = NetworkManager.instance.getNwGuildMemberList();
                cmd.setCallBack(() =>
                {
                    this._last_index = 0;
                    createList(true);
                }, (err) => { });
                cmd.execCmd(this._guild_data.id, 10, 0);
            }, (CmdFailedCallBack)((err) => { }));
            // On success the member list is fetched again from 0 and rebuilt with _last_index
            // reset; both commands ignore failures.
            ngsp.execCmd(_guild_data.id, userId, "Nothing");
        });
	}
	
	// リスト再構築の際にPlayerBoardに加入時の説明ボタンのフラグを教える
	public void postBtnEnable(bool flg)
	{
		// Unlike setData, this does not check post_button for null, so post_button must be
		// assigned.
		post_button.SetActive(flg);
	}
	
	// リスト再構築の際に最後に表示したプレイヤーのインデックスを初期化
	public void ResetLastIndex()
	{
		_last_index = 0;
	}
}
