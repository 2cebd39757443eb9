/*
 * Drives the guild scene. Once the network is ready, it reads the cached guild command data and
 * picks one of four layouts: own guild, another guild, not joined, or a one-time help web view.
 * From there it moves between sub-boards such as member lists, post lists, entry lists, settings
 * and creation. Most sub-boards are instantiated from a prefab only after their network command
 * succeeds, then handed to forwardPhase, which records the board in _cur_prefab and sets the
 * header title from _title_labels by phase index. backPhase undoes these steps phase by phase,
 * using _old_prefab to return to the member list board, and cbDestroy removes whatever _cur_prefab
 * holds when an exit animation calls back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ギルドマネージャー.
/// </summary>
public class GuildManager : SceneBoardBase
{
	/// <summary>
	/// フェーズの種類.
	/// </summary>
	public enum GuildPhase
	{
		/// <summary>
		/// ギルドトップページ.
		/// </summary>
		TOP = 0,
		/// <summary>
		/// ギルドリムーブ.
		/// </summary>
		REMOVE,
		/// <summary>
		/// 加入待ち.
		/// </summary>
		ENTRY,
		/// <summary>
		/// 作成.
		/// </summary>
		CREATE,
		/// <summary>
		/// 他リスト.
		/// </summary>
		OTHER,
		/// <summary>
		/// 募集画面.
		/// </summary>
		POST,
		/// <summary>
		/// 付与リスト.
		/// </summary>
		POSTLIST,
		/// <summary>
		/// 付与説明文
		/// </summary>
		POST_DESCRIPTION,
		/// <summary>
		/// メンバーリスト.
		/// </summary>
		MEMBER,
	}

	/// <summary>
	/// Layouts applied by setMode; each value switches the own-guild page, other-guild page,
	/// not-joined board and top ID board on or off as a fixed set.
	/// </summary>
	public enum GuildType
	{
		/// <summary>
		///  自分のギルド
		/// </summary>
		MINE,

		/// <summary>
		///  他人のギルド
		/// </summary>
		OTHER,

		/// <summary>
		///  未加入
		/// </summary>
		NO_JOIN,

		/// <summary>
		///  WEBViewヘルプ
		/// </summary>
		WEBVIEW_HELP,
	}

	/// <summary>
	/// ギルドメンバー遷移プレファブ.
	/// </summary>
	public SceneBoardBase _member_prefab = null;
	/// <summary>
	/// ギルド管理者遷移プレファブ.
	/// </summary>
	public SceneBoardBase _setting_prefab = null;
	/// <summary>
	/// 退団遷移プレファブ.
	/// </summary>
	public SceneBoardBase _expuls_prefab = null;
	/// <summary>
	/// 加入遷移プレファブ.
	/// </summary>
	public SceneBoardBase _entry_prefab = null;
	/// <summary>
	/// ギルド作成プレファブ.
	/// </summary>
	public SceneBoardBase _create_prefab = null;
	/// <summary>
	/// 招待遷移プレファブ.
	/// </summary>
	public SceneBoardBase _invite_list_prefab = null;
	/// <summary>
	/// 募集遷移プレファブ.
	/// </summary>
	public SceneBoardBase _post_prefab = null;

	/// <summary>
	/// Header whose back button Start wires to backPhase and whose Title forwardPhase and backPhase
	/// rewrite on every phase change.
	/// </summary>
	public TitleHeaderManager header = null;
	
	/// <summary>
	/// 現在のフェーズ保持.
	/// </summary>
	private GuildPhase _cur_phase;
	/// <summary>
	/// 現在のプレファブ保持.
	/// </summary>
	private SceneBoardBase _cur_prefab = null;
	/// <summary>
	/// 1つ前のプレファブ保持.
	/// </summary>
	private SceneBoardBase _old_prefab = null;

	/// <summary>
	/// 「自分のギルド」ページ
	/// </summary>
	public GuildMinePageManager mine_page_manager;

	/// <summary>
	/// ギルド未加入中のボード
	/// </summary>
	public GameObject independece_object;

	/// <summary>
	/// 「他人のギルド」ページ
	/// </summary>
	public GuildOtherPageManager other_page_manager;

	/// <summary>
	/// 上のギルドID表示ボード
	/// </summary>
	public GuildTopBoard guild_top_board;

	/// <summary>
	/// 左のナビキャラ
	/// </summary>
	public GameObject navi_chara_board;
	
	/// <summary>
	/// Guild情報取得のクラス.
	/// </summary>
	private NwGuildData _cmd_guild_data = null;
	/// <summary>
	/// Guildデータクラス.
	/// </summary>
	private NwDataGuildData _guild_data = null;
	/// <summary>
	/// ギルドのタイトルラベル取得配列.
	/// </summary>
	private string[] _title_labels;
	
	/// <summary>
	/// True when the shown guild is the player's own; successMemberConnect passes it to
	/// postBtnEnable so only the own guild's member list enables the post button.
	/// </summary>
	private bool _is_mine = true;

	/// <summary>
	/// Invoked by successPostListConnect and sucessDiscriptionConnect with no null check, so each
	/// must be registered through the matching setDelegate overload before that board opens.
	/// </summary>
	DefaultCallback accessPostDelegate;
	DefaultCallback menberListDelegate;

	/// <summary>
	/// Checked by backPhase before any per-phase handling: when true, backing out of any non-top
	/// phase reloads the whole guild scene instead of animating back; setData and setMineData clear
	/// it.
	/// </summary>
	public static bool IsReload{
		get;
		set;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	IEnumerator Start()
	{
		// 通信の開始待ち.
		while(!GameController.is_ready) yield return 0;

		// BGM再生.
		SoundManager.instance.playBgm(SoundManager.BgmType.GUILD);

		// フッター表示.
		FooterManager.instance.show();

		// 背景切り替え.
		BackGroundManager.instance.change(BackGroundManager.BgType.GUILD);

		// ページラベル取得.
		_title_labels = TextManager.getArrText("guild_title_label");

		// ヘッダー表示.
		header.setHeader(_title_labels[0], backPhase, false, "0");
	
		// Guild取得.
		_cmd_guild_data = NetworkManager.instance.getNwGuildData();

		// 通信が初期化されていない場合はこのエリア前に遷移.
		if(_cmd_guild_data.isInit())
		{
			// When isInit() reports true, the page is not built from the cached command;
			// SceneManager runs the Guild top connection again instead.
			SceneManager.instance.startTopConnect("Guild");
		}
		// 初期化されている場合
		else
		{
			// Otherwise the cached command already holds guild data, so the page is built directly
			// from it.
			setData();

		}
	} 	

	// WEBviewヘルプページ開く
	void _openWebView()
	{
		// URLの取得
		string url = NetworkManager.instance.getNwConfiguration().getData().webview.guildHelp;

		// 開くサイズ位置調整
		Vector2 pos = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f, -(GlobalConfig.WINDOW_SIZE_HEIGHT - 40f) * 0.5f);
		// The view spans the full width and the height minus 40, centred horizontally and shifted
		// down by half that height; for a 640x960 window this gives pos (320, -460) and size (640,
		// 920).
		Vector2 size = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT - 40f);

		// WEBViewで開く事をマネージャーに通知
		WebViewManager.instance.openUrl(url, pos, size, cb_webview);	
	}

	// WEBViewマネージャからのコールバック
	protected void cb_webview(System.Collections.Hashtable data)
	{
		// Closing runs behind a load effect; closeGuildHelpWebView then restores the background
		// and header and calls setData again, which now takes the not-joined path because
		// guildWebViewHelp was set true when the view opened.
		LoadEffectManager.instance.create(()=>
		{
			// WEBview閉じる
			closeGuildHelpWebView();
		});
	}


	/// <summary>
	///  ギルドの通信開始
	/// </summary>
	public void startGuildConnect()
	{
		// Reload entry point shared by backPhase when IsReload is set, the NOT_MEMBER entry error
		// and the withdrawal error popup.
		SceneManager.instance.startTopConnect("Guild");
	}

	/// <summary>
	/// 取得したデータを格納
	/// </summary>
	private void setData()
	{
		// During an extension load the loading effect is left up on purpose;
		// cbExtensionLoadSceneChange releases it once the next board has finished its entry
		// animation.
		if(!SceneManager.instance.isExtensionLoad)
		{
			LoadEffectManager.instance.release ();
		}
		// Cleared here so a fresh load does not make the next back press reload again.
		IsReload = false;

		// ギルドデータ取得.
		_guild_data = _cmd_guild_data.getData();

		// ギルドに加入しているか
		if (_guild_data != null)
		{
			// WEBviewで「ギルドに加入しよう」のページを閲覧する必要がない
			UserData.guildWebViewHelp = true;

			// 自分のギルド or 他のギルドを表示
			_is_mine = true;

			// 自分のギルド
			if (_guild_data.member_flag)
			{
				// A member of the returned guild gets the own-guild layout; during an extension
				// load it goes straight on to the join-request list through cb_entry.
				setMode(GuildType.MINE);

				//自分のギルドの表示をセットする
				mine_page_manager.setData(_guild_data);				

				if(SceneManager.instance.isExtensionLoad)
				{
					// Fetches the join-request list; success opens the entry board through
					// forwardPhase, whose animation callback then ends the extension load.
					cb_entry();
				}
			}

			// 他のギルドページ
			else
			{
				// Guild data that is not the player's own shows the other-guild page with the
				// viewer info; _is_mine false later disables the post button on its member list.
				_is_mine = false;
				// No release of the extension-load effect follows on this branch, since no board
				// is opened here.
				setMode(GuildType.OTHER);

				//他人のギルドの表示をセットする
				other_page_manager.setData(_guild_data, _cmd_guild_data.getViewer());
			}
		}
		// 加入していない
		else 
		{
            // Not in a guild: the help web view is shown only while guildWebViewHelp is still
            // false, and setting it true afterwards means later visits go to the not-joined board.
            if (UserData.guildWebViewHelp)
            {
                // The not-joined board shows, and during an extension load the invitation list is
                // opened on top of it.
                setMode(GuildType.NO_JOIN);

                // 招待リクエストする
                if(SceneManager.instance.isExtensionLoad)
                {
                    // Requests the player's invitation list; both its success and failure paths
                    // end the extension load.
                    exLoadInvite();
				}
            }
            else
            {
                // The help page covers the screen, so the header, all four boards and the guild
                // background are replaced by a black background before the web view opens.
                header.hide();
                setMode(GuildType.WEBVIEW_HELP);
                BackGroundManager.instance.change(BackGroundManager.BgType.BLACK);
                _openWebView();
                UserData.guildWebViewHelp = true;
            }

		}
	}

	/// <summary>
	/// Rebuilds the own-guild page from the command's current data without the membership checks
	/// setData performs, releasing the load effect and clearing IsReload.
	/// </summary>
	public void setMineData()
	{
		LoadEffectManager.instance.release ();
		IsReload = false;

		// ギルドデータ取得.
		_guild_data = _cmd_guild_data.getData();
		setMode(GuildType.MINE);

		//自分のギルドの表示をセットする
		mine_page_manager.setData(_guild_data);			
	}

	/// <summary>
	/// Counterpart for another guild's page; unlike setMineData it leaves IsReload unchanged.
	/// </summary>
	private void setOthreData()
	{
		LoadEffectManager.instance.release ();

		setMode(GuildType.OTHER);

		// ギルドデータ取得.
		_guild_data = _cmd_guild_data.getData();
		other_page_manager.setData(_guild_data, _cmd_guild_data.getViewer());
	}

	/// <summary>
	/// 次のフェーズにいく.
	/// </summary>
	/// <param name="_current">遷移先のオブジェクト.</param>
	/// <param name="phase">遷移先のフェーズ.</param>
	public void forwardPhase(SceneBoardBase _current, GuildPhase phase)
	{
		// 遷移先の取得.
		_cur_prefab = _current;
		// The phase value is also the index into _title_labels, so the label array needs one entry
		// per GuildPhase value up to MEMBER (index 8).
		_cur_phase = phase;
		
		// タイトルラベル書き換え.
		header.Title = _title_labels[(int)phase];
		
		// 前のフェーズを退場.
		outAnim(null , string.Empty );
		
		// 遷移先のアニメーションを再生.
		_cur_prefab.inAnim(this.gameObject, "cbExtensionLoadSceneChange");
	}

	/// <summary>
	/// Passed by name as the entry-animation callback in forwardPhase, so renaming it breaks that
	/// link; it acts only during an extension load.
	/// </summary>
	public void cbExtensionLoadSceneChange()
	{
		if(SceneManager.instance.isExtensionLoad)
		{
			LoadEffectManager.instance.release ();
			SceneManager.instance.exLoadFinish();
		}
	}

	/// <summary>
	/// 1つ戻る.
	/// </summary>
	public void backPhase()
	{	
		// トップページ戻る
		if(_cur_phase == GuildPhase.TOP)
		{
			// At the top page, back leaves the guild scene altogether.
			SceneManager.instance.loadPrevSceneAsync();
		}
		// 情報の更新が必要な場合
		else if(IsReload)
		{
			startGuildConnect();
		}
		// 募集リストのフェーズの場合
		else if(_cur_phase == GuildPhase.POSTLIST)
		{
			// ギルドメンバー集計に更新をかけ報酬の可否を更新
			NwGuildMemberList _cmd_guild_member_data = NetworkManager.instance.getNwGuildMemberList();
			// Leaving the post list first refreshes the member list (guild id, 10, 0, party order)
			// so that successBackPostConnect can rebuild the post-mode list with current data.
			_cmd_guild_member_data.setCallBack(successBackPostConnect, errorMemberConnect);
			_cmd_guild_member_data.execCmd(
				this._guild_data.id,
				10,
				0,
				false);
		}
		// ギルドメンバーか募集ラストページで戻るを押下時
		else if(_cur_phase == GuildPhase.POST
			|| _cur_phase == GuildPhase.MEMBER)
		{
			// _old_prefab holds the member list board created by successMemberConnect or
			// successPostConnect; making it current lets cbDestroy remove it after its exit
			// animation.
			_cur_prefab = _old_prefab;
			_cur_prefab.outBackAnim(this.gameObject, "cbDestroy");
			outBackAnim(null , string.Empty );
			// The phase is set right away while the animations run, so a back press during the
			// exit animation is handled as a top-page back.
			_cur_phase = GuildPhase.TOP;
			header.Title = _title_labels[(int)_cur_phase];
		}
		// 募集説明ページ
		else if(_cur_phase == GuildPhase.POST_DESCRIPTION)
		{
			// From the description board, it is destroyed and the board underneath plays its back
			// animation, leaving the phase at MEMBER; the next back press then takes the
			// POST/MEMBER branch.
			_cur_prefab.outBackAnim(this.gameObject, "cbDestroy");
			_old_prefab.outBackAnim(null , string.Empty );
			outBackAnim(null , string.Empty );
			_cur_phase = GuildPhase.MEMBER;
			header.Title = _title_labels[(int)_cur_phase];
		}
		else
		{
			// Default for boards opened in phases such as OTHER, REMOVE, ENTRY and CREATE: the
			// guild page animates back in and the current board is destroyed.
			inBackAnim(null , string.Empty );
			_cur_prefab.outBackAnim(this.gameObject, "cbDestroy");
			_cur_phase = GuildPhase.TOP;
			header.Title = _title_labels[0];
		}
	}

	/// <summary>
	/// 募集リスト戻る押下の際の処理
	/// </summary>
	private void successBackPostConnect()
	{
		// The post-list board in _cur_prefab is destroyed after its exit animation, while the
		// member list in _old_prefab stays and is refilled below.
		_cur_prefab.outBackAnim(this.gameObject, "cbDestroy");
		_old_prefab.outBackAnim(null, string.Empty);
		outBackAnim(null , string.Empty );
		_cur_phase = GuildPhase.POST;
		
		// The kept member list is rebuilt in POST mode from the refreshed member data;
		// ResetLastIndex comes before createList so the list starts again from its first entry.
		GuildMemberListManager _manager = _old_prefab.GetComponent<GuildMemberListManager>();
		_manager.setData(PlayerBoard.PlateMode.POST);
		_manager.ResetLastIndex();
		_manager.createList(true);
		header.Title = _title_labels[(int)_cur_phase];
	}

	/// <summary>
	/// 1つ前のプレファブを削除.
	/// </summary>
	public void cbDestroy()
	{
		// Destroys whichever board _cur_prefab holds when the callback runs, so _cur_prefab must
		// still point to the animating board at that moment.
		Object.DestroyObject(_cur_prefab.gameObject);
		_cur_prefab = null;
	}

	/// <summary>
	/// プレファブを生成して招待一覧の通信を開始
	/// </summary>
	private void exLoadInvite()
	{
		// Requests the invitation list with arguments (100, -1).
		NwUserGuildInvitationsList cmd =  NetworkManager.instance.getNwUserGuildInvitationsList();
		
		// 招待リスト一覧
		cmd.setCallBack(()=>
		                {
			// Success opens the invitation board in the ENTRY phase; the failure handler below
			// calls cbExtensionLoadSceneChange directly so the extension load still ends without a
			// board.
			forwardPhase(Instantiate(_invite_list_prefab) as SceneBoardBase ,GuildPhase.ENTRY);
		}
		, (err)=>
		                { cbExtensionLoadSceneChange(); }
		);
		
		// Sends the command; the callbacks above are registered first so that they receive its
		// result.
		cmd.execCmd(100, -1);
	}
	
	/// <summary>
	/// パーティー画面遷移.
	/// </summary>
	public void cb_member()
	{
		// メンバーリクエスト送信＆確認
		startMemberConnect(successMemberConnect, errorMemberConnect);
	}

	/// <summary>
	/// ランキング画面遷移.
	/// </summary>
	public void cb_ranking()
	{
		// ランキングリクエスト送信＆確認
		startMemberConnect(successRankingConnect, errorMemberConnect, true);
	}

	/// <summary>
	/// 募集ページへ遷移
	/// </summary>
	public void cb_post()
	{
		// pt一覧リクエスト送信＆確認
		startMemberConnect(successPostConnect, errorMemberConnect);
	}

	/// <summary>
	/// 募集予定者ページへ遷移
	/// </summary>
	/// <param name="user_id">表示するユーザID</param>
	public void cb_postList(long user_id)
	{
		// Requests the post-set list for the given user in this guild with arguments (100, 0);
		// success opens the grant board.
		NwGuildPostSetList _cmd = NetworkManager.instance.getNwGuildPostSetList();
		_cmd.setCallBack(successPostListConnect, errorMemberConnect);
		_cmd.execCmd(this._guild_data.id, user_id, 100, 0);
	}

	/// <summary>
	/// 付与予定再リスト取得
	/// </summary>
	public void cb_postlist_description()
	{
		// Requests the guild post list with arguments (100, 0); success opens the description
		// board.
		NwGuildPostList _cmd = NetworkManager.instance.getNwGuildPostList();
		_cmd.setCallBack(
			sucessDiscriptionConnect, 
			errorMemberConnect);
		_cmd.execCmd(
			this._guild_data.id,
			100, 
			0);
	}

	/// <summary>
	/// メンバーコネクト
	/// </summary>
	private void startMemberConnect(CmdSuccessCallBack cbSuccess, CmdFailedCallBack cbFailed, bool flg = false)
	{
		// ギルドメンバー取得.
		NwGuildMemberList _cmd_guild_member_data = NetworkManager.instance.getNwGuildMemberList();
		// Shared by the member, ranking, post and expulsion screens; each passes its own success
		// handler, which builds its board from the member data this command holds.
		_cmd_guild_member_data.setCallBack(cbSuccess, cbFailed);
		_cmd_guild_member_data.execCmd(
			this._guild_data.id,
			10,
			0,
			flg);
			// パーティ順	false
			// ランキング順	true
	}

	/// <summary>
	/// メンバーデータ取得後の処理.
	/// </summary>
	private void successMemberConnect()
	{
		// Member list in MEMBER mode, opened under the OTHER phase so back takes the default
		// branch; it is kept in _old_prefab for the post-list and description back paths.
		SceneBoardBase _current = Instantiate(_member_prefab) as SceneBoardBase;
		GuildMemberListManager _manager = _current.GetComponent<GuildMemberListManager>();
		
		_manager.setData(PlayerBoard.PlateMode.MEMBER);
		_manager.createList(true);
		_manager.postBtnEnable(_is_mine);
		
		forwardPhase(_current,GuildPhase.OTHER);
		_old_prefab = _current;
	}

	/// <summary>
	/// ランキングデータ取得後の処理.
	/// </summary>
	private void successRankingConnect()
	{
		// Same board in RANKING mode (fetched in ranking order); _old_prefab is not updated here.
		SceneBoardBase _current = Instantiate(_member_prefab) as SceneBoardBase;
		GuildMemberListManager _manager = _current.GetComponent<GuildMemberListManager>();
		
		_manager.setData(PlayerBoard.PlateMode.RANKING);
		_manager.createList(true);
		
		forwardPhase(_current,GuildPhase.OTHER);
	}

	// pt一覧リクエスト遷移
	private void successPostConnect()
	{
		// Same board in POST mode under the POST phase, kept in _old_prefab so the post list and
		// its back path can return to it.
		SceneBoardBase _current = Instantiate(_member_prefab) as SceneBoardBase;
		GuildMemberListManager _manager = _current.GetComponent<GuildMemberListManager>();
		
		_manager.setData(PlayerBoard.PlateMode.POST);
		_manager.createList(true);
		
		forwardPhase(_current,GuildPhase.POST);
		_old_prefab = _current;
	}
	
	/// <summary>
	/// 募集していてる人一覧遷移
	/// </summary>
	private void successPostListConnect()
	{
		// The board's header status is taken from the user returned by the post-set command that
		// cb_postList just ran.
		NwGuildPostSetList _cmd = NetworkManager.instance.getNwGuildPostSetList();
		SceneBoardBase _current = Instantiate(_post_prefab) as SceneBoardBase;
		PostListManager _manager = _current.GetComponent<PostListManager>();

		_manager.setData(PostBoard.PlateMode.GRANT);
		_manager.setBoardStatus(_cmd.getUser());
		_manager.setTopBoard(true);
		_manager.createList(true);
		forwardPhase(_current, GuildPhase.POSTLIST);
		
		// 残り時間用のタイマー
		accessPostDelegate();
		_cur_prefab = _current;
	}

	/// <summary>
	/// 付与リスト取得.
	/// </summary>
	private void sucessDiscriptionConnect()
	{
		// Description board: no top board, list built with createList(false), then the delegate
		// from setDelegate(del) shows the remaining time.
		SceneBoardBase _current = Instantiate(_post_prefab) as SceneBoardBase;
		PostListManager _manager = _current.GetComponent<PostListManager>();

		_manager.setData(PostBoard.PlateMode.DESCRIPTION);
		_manager.setTopBoard(false);
		_manager.createList(false);

		forwardPhase(_current, GuildPhase.POST_DESCRIPTION);
		
		// 残り時間を表示
		menberListDelegate ();
	}

	/// <summary>
	/// Two-argument overload registers the callback run after the post list opens.
	/// </summary>
	public void setDelegate(DefaultCallback del, NwDataGuildMemberList data)
	{
		accessPostDelegate = del;
	}

	/// <summary>
	/// One-argument overload registers the callback run after the description board opens.
	/// </summary>
	public void setDelegate(DefaultCallback del)
	{
		menberListDelegate = del;
	}

	private void errorMemberConnect(NetworkManager.NetworkError error)
	{
	}

	/// <summary>
	/// チャット開く
	/// </summary>
	public void cb_chat()
	{
		if(_guild_data != null)
		{
			// Opens the guild's group chat by its group_ex_id; when no guild data is loaded,
			// nothing happens.
			NakamapManager.instance.openChat(this._guild_data.group_ex_id);
		}
	}

	/// <summary>
	/// 現況チャット開く
	/// </summary>
	public void cb_situation()
	{
		NakamapManager.instance.openChatNotice();
	}

	/// <summary>
	/// メンバー募集（各ギルドチャット）
	/// </summary>
	public void cb_member_collect()
	{
		NakamapManager.instance.openChatWithRecruitMember();
	}

	/// <summary>
	/// ギルド募集（Nakamapチャット）
	/// </summary>
	public void cb_guild_collect()
	{
		NakamapManager.instance.openChatWithRecruitGuild();
	}	
	
	// プレイヤー検索画面へ
	public void cb_player_search()
	{
		// The scene load runs inside the load effect's callback, so the effect is started before
		// PlayerSearch begins loading.
		LoadEffectManager.instance.create (loadPlayerSearch);
	}
	
	// プレイヤー検索画面へ
	private void loadPlayerSearch()
	{
		SceneManager.instance.loadAsync("PlayerSearch");
	}


	/// <summary>
	/// 加入遷移押下時の処理.
	/// </summary>
	public void cb_entry()
	{		
		// Fetches join requests for this guild with arguments (100, -1); needs _guild_data to be
		// set.
		NwGuildEntriesList _cmd = NetworkManager.instance.getNwGuildEntriesList();
		_cmd.setCallBack(successGuildEntryConnect, errorGuildEntryConnect);
		// 通信開始
		_cmd.execCmd(
			_guild_data.id ,
			100 ,
			-1);
	}

	/// <summary>
	/// 加入リスト遷移.
	/// </summary>
	private void successGuildEntryConnect()
	{		
		// The entry board is opened under the ENTRY phase.
		SceneBoardBase _current = Instantiate(_entry_prefab) as SceneBoardBase;	

		forwardPhase(_current, GuildPhase.ENTRY);
	}

	/// <summary>
	/// 加入希望取得時に失敗した際の処理.
	/// </summary>
	/// <param name="error">エラー種類.</param>
	private void errorGuildEntryConnect(NetworkManager.NetworkError error)
	{
		// Only an INCONSISTENT result gets a popup; the text key is built from the lower-cased
		// error name.
		if(error == NetworkManager.NetworkError.INCONSISTENT)
		{
			NwGuildEntriesList _cmd = NetworkManager.instance.getNwGuildEntriesList();
			NwGuildEntriesList.ErrorType _error_state = _cmd.getError();
			PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_guild_entry_list_" + _error_state.ToString().ToLower()), true);
			return;
		}
	}

	/// <summary>
	/// ギルド設定画面へ
	/// </summary>
	public void cb_master_cmd()
	{
		// The setting prefab's root component must be a GuildSettingManager, since this cast is
		// the only way it is reached; it is seeded with the guild id, name and message.
		GuildSettingManager _setting = Instantiate(_setting_prefab) as GuildSettingManager;
		_setting.setDefaultData(this._guild_data.id, this._guild_data.name, this._guild_data.message, true);
		forwardPhase(_setting, GuildPhase.OTHER);
	}

	/// <summary>
	/// 退団押下時の処理.
	/// </summary>
	public void cb_expulsion()
	{
		// 通信開始
		startMemberConnect(toPurgeScene, errorMemberConnect);
	}

	/// <summary>
	/// 退団画面遷移.
	/// </summary>
	private void toPurgeScene()
	{
		// リムーブ画面へ
		SceneBoardBase _current = Instantiate(_expuls_prefab) as SceneBoardBase;
		ExpulsionManager _manager = _current.GetComponent<ExpulsionManager>();

		_manager.setData(PlayerBoard.PlateMode.REMOVE);
		_manager.createList(true);

		forwardPhase(_current, GuildPhase.REMOVE);
	}

	/// <summary>
	/// 脱退押下時の処理.
	/// </summary>
	public void cb_drawal()
	{
		// The confirm text is a format string with the guild name at {0}; only the OK button gets
		// a callback, which starts the withdrawal command.
		string message = string.Format(
				TextManager.getText("guild_withdrew_confirm"),
				_guild_data.name);
		string text_yes = TextManager.getText("guild_withdrew_btn_ok");
		string text_no = TextManager.getText("guild_withdrew_btn_ng");

		PopUpWindowManager.Instance.doubleButtonPopup(message, false, new Vector2(260f, 160f), new Vector2(108f, 40f));
		PopUpWindowManager.Instance.setButtonText(text_yes, text_no);
		PopUpWindowManager.Instance.setButtonOffset(new Vector2(7f, 20f));
		PopUpWindowManager.Instance.setButtonSize(new Vector2(104f, 50f));
		PopUpWindowManager.Instance.setCallback(
				startWithdrewConnect,
				null
			);
	}

	/// <summary>
	/// 作成ページへ遷移.
	/// </summary>
	public void cb_guild_create()
	{
		// Creation needs no network step, so its board opens at once.
		forwardPhase(Instantiate(_create_prefab) as SceneBoardBase, GuildPhase.CREATE);
	}

	/// <summary>
	/// 招待遷移押下時の処理.
	/// </summary>
	public void cb_invite_list()
	{
		NwUserGuildEntriesList _cmd = NetworkManager.instance.getNwUserGuildEntriesList();
		// Requests the player's own entry requests with arguments (100, -1); failures are ignored
		// and no board opens.
		_cmd.setCallBack(successUserEntriesListConnect, (err)=>{});
		_cmd.execCmd(100 , -1);
	}
	
	/// <summary>
	/// ユーザー加入申請一覧.
	/// </summary>
	private void successUserEntriesListConnect()
	{
		forwardPhase(Instantiate(_invite_list_prefab) as SceneBoardBase ,GuildPhase.ENTRY);
	}


	/// <summary>
	/// 加入押下時の処理.
	/// </summary>
	public void cb_Subscription()
	{
		// After confirmation, a join request is sent for the shown guild; success shows a result
		// popup whose close deactivates the other-guild page's buttons.
		string message = TextManager.getText("guild_entry_confirm");
		PopUpWindowManager.Instance.doubleButtonPopup(message, false);
		PopUpWindowManager.Instance.setCallback(()=>
		                                        {
			// 加入
			NwGuildEntry _cmd = NetworkManager.instance.getNwGuildEntry();
			_cmd.setCallBack(()=>
			                 {
				// 加入コマンド成功.
				string text_message = TextManager.getText("guild_entry_result");
				PopUpWindowManager.Instance.singleButtonPopup(text_message, true);
				PopUpWindowManager.Instance.setCallback(()=>
				                                        {
					// ボタンdeactive
					other_page_manager.deactiveButton();
				});
			},
				(NetworkManager.NetworkError error)=>
			                 {
					//すでに退団している場合はre-request
					if(error == NetworkManager.NetworkError.INCONSISTENT)
					{
						// The popup text comes from the error name: for example NOT_MEMBER yields
						// the key "error_guild_entry_not_member".
						NwGuildEntry.ErrorType _error_state = _cmd.getError();
						bool is_reload = false;
						string text_message = TextManager.getText("error_guild_entry_" + _error_state.ToString().ToLower());
						
						//再リクエストするエラーの場合
						if(_error_state == NwGuildEntry.ErrorType.NOT_MEMBER)
						{
							// Only NOT_MEMBER makes the popup's close reload the guild scene;
							// other errors just show their message.
							is_reload = true;
						}
						
						PopUpWindowManager.Instance.singleButtonPopup(text_message, true);
						PopUpWindowManager.Instance.setCallback(()=>
						                                        {
							if(is_reload)
								{
									startGuildConnect();
								}
						}, null);
						return;
					}
			});
			// 通信開始
			_cmd.execCmd(_guild_data.id);
		}, null);
	}

	/// <summary>
	/// 脱退押下時の処理.
	/// </summary>
	public void startWithdrewConnect()
	{
		// Sends the withdrawal for the current guild; it is reached from the OK button of
		// cb_drawal's popup.
		NwGuildWithdrew _cmd = NetworkManager.instance.getNwGuildWithdrew();
		_cmd.setCallBack(successWithdrewConnect, 
		                 errorWithdrewConnect);

		// 通信開始.
		_cmd.execCmd(_guild_data.id);
	}

	/// <summary>
	/// 脱退後処理.
	/// </summary>
	private void successWithdrewConnect()
	{
		// The result text uses the guild name that is still held in _guild_data; closing the popup
		// reloads the guild scene, where the player now has no guild.
		string text = string.Format(
			TextManager.getText("guild_withdrew_result"),
			_guild_data.name);

		// 脱退完了ポップアップ.
		PopUpWindowManager.Instance.singleButtonPopup(text, true);
		// トップページへ遷移.
		PopUpWindowManager.Instance.setCallback(()=>
		                                        {
			SceneManager.instance.startTopConnect("Guild");
		});
	}

	/// <summary>
	/// 脱退時に失敗した際の処理.
	/// </summary>
	/// <param name="error">エラー種類.</param>
	private void errorWithdrewConnect(NetworkManager.NetworkError error)
	{	
		// Only an INCONSISTENT result shows an error popup, whose key is "error_guild_withdrew_"
		// plus the lower-cased error name; closing it reloads the guild scene.
		if(error == NetworkManager.NetworkError.INCONSISTENT){
			NwGuildWithdrew _cmd = NetworkManager.instance.getNwGuildWithdrew();
			NwGuildWithdrew.ErrorType _error_state = _cmd.getError();
			string text = TextManager.getText("error_guild_withdrew_" + _error_state.ToString().ToLower());
			
			PopUpWindowManager.Instance.singleButtonPopup(text, true);
			// TOPへ.
			PopUpWindowManager.Instance.setCallback(
					startGuildConnect
				);
			return;
		}

	}
	
	/// <summary>
	/// ギルドIDをクリップボードにコピー
	/// </summary>
	private void cbGuildIDCopy()
	{
		// Copies the guild id with a "#G" prefix, so id 123 becomes "#G123".
		PluginManager.setClipBoard("#G" + _guild_data.id.ToString());
	}

	/// <summary>
	/// 表示を切り替える
	/// </summary>
	/// <param name="type">GuildType.XXXXX</param>
	void setMode(GuildType type)
	{
		// Every case sets all four boards, so the result does not depend on the previous layout;
		// the top ID board is shown only for MINE and OTHER.
		switch(type)
		{
			// 参加済み
			case GuildType.MINE:
				this.mine_page_manager.gameObject.SetActive(true);
				this.other_page_manager.gameObject.SetActive(false);
				this.independece_object.SetActive(false);
				this.guild_top_board.gameObject.SetActive(true);
				break;

			// 他人のギルド
			case GuildType.OTHER:
				this.mine_page_manager.gameObject.SetActive(false);
				this.other_page_manager.gameObject.SetActive(true);
				this.independece_object.SetActive(false);
				this.guild_top_board.gameObject.SetActive(true);
				break;
			
			// 未加入
			case GuildType.NO_JOIN:
				this.mine_page_manager.gameObject.SetActive(false);
				this.other_page_manager.gameObject.SetActive(false);
				this.independece_object.SetActive(true);
				this.guild_top_board.gameObject.SetActive(false);
				break;

			// Webviewヘルプ
			case GuildType.WEBVIEW_HELP:
				this.mine_page_manager.gameObject.SetActive(false);
				this.other_page_manager.gameObject.SetActive(false);
				this.independece_object.SetActive(false);
				this.guild_top_board.gameObject.SetActive(false);
				break;
		}
	}

	// ギルドヘルプWEBviewクローズ
	void closeGuildHelpWebView()
	{
		// 背景をギルドに
		BackGroundManager.instance.change(BackGroundManager.BgType.GUILD);		
		// ヘッダーを表示
		header.show();
		// Rebuilds the page after the help view; guildWebViewHelp is already true, so this leads
		// to the not-joined board rather than reopening the web view.
		setData();
	}
}
