/*
 * Builds the my-page screen once GameController reports ready. It reads the cached my-page
 * response from NetworkManager, and if there is none it calls startTopConnect for the MyPage scene
 * instead of drawing anything. With data present, _setData fills the header and KPI values, then
 * places badges, the news ticker, the avatar, deck cards and quest buttons. It finishes by either
 * running the login bonus or opening the banner web view. The chat badge stays registered with
 * NakamapManager for unread-count updates until OnDestroy removes it, and two repeating invokes
 * cycle the news titles through _target_news_id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ************************************************** //
// MyPage管理マネージャークラス

public class MyPageManager : MonoBehaviour
{
	public MyPageCardManager card_manager;
	public HeaderManager header;
	public LoginBonusMain loginbonus_manager;
	public LHSimpleSprite black_board;
	
	public LHSimpleSprite avatar;//アバター絵
	/// <summary>
	/// Scales both the avatar size and its offset; a 400x600 texture at 0.5 is drawn 200x300.
	/// </summary>
	public float avatar_scale;

	public Badge base_badge;//バッジのベース

	public GameObject news_label;//お知らせのオブジェクト
	public SpriteText news_text;//お知らせに使うテキストベース
	/// <summary>
	/// Period in seconds between successive news titles coming in; each title goes out 1.5 seconds
	/// before the next one comes in.
	/// </summary>
	public float news_stop_time;//お知らせの停止時間
	public LHButton quest_button;
	public LHButton event_quest_button;

	public Vector2 banner_center_pos;//バナー中央座標
	public Vector2 banner_size;//バナーサイズ

	public Vector3 present_badge_pos;
	public Vector3 notice_badge_pos;
	public Vector3 chat_badge_pos;

	public Animation quest_button_anim;

	/// <summary>
	/// Kept after Start because the viewer header and the event page URL are read from this command
	/// later, not only from _user_mypage.
	/// </summary>
	private NwUserMypage _cmd_user_mypage;
	private NwDataUserMypage _user_mypage;//通信完了データ
	private NwLoginBonusReceive _cmd_login_bonus;
	private NwDataLoginBonusReceive _login_bonus;//ログインボーナスのデータ
	private LoginBonusMain _loginbonus_manager;
	
	private string _next_scene_name;
	private SpriteText[] _news_texts;
	private int _news_num;
	/// <summary>
	/// Index into _news_texts of the title now shown; cb_newsOut advances it and wraps it to 0.
	/// </summary>
	private int _target_news_id;

	/// <summary>
	/// Kept so the unread-count callback registered in _setBadge can update the same badge
	/// instance.
	/// </summary>
	private Badge _chat_badge;

	// 初期化
	private IEnumerator Start()
	{
		while(! GameController.is_ready) yield return 0;
		
		// Reached only after the loop above has yielded one frame at a time until GameController
		// is ready.
		SoundManager.instance.playBgm(SoundManager.BgmType.TRADITIONAL_SONG, true, 0.5f);
		BackGroundManager.instance.change(BackGroundManager.BgType.TITLE_1, new Color(), false);
		FooterManager.instance.show();

		//ユーザーマイページデータみたいなのプログラムに渡して
		_cmd_user_mypage = NetworkManager.instance.getNwUserMypage();
		// A null result means there is no my-page data to draw, so the else branch reconnects to
		// the MyPage scene instead.
		_user_mypage = _cmd_user_mypage.getData();

		if(_user_mypage != null)
		{
			_setData();
		}
		else
		{
			SceneManager.instance.startTopConnect("MyPage");
		}
	}
	
	private void _setData()
	{
		UserData.nickname = this._user_mypage.user.nickname;
		UserData.userId = _user_mypage.user.id;
		// The header data comes from the same command and also supplies the stamina checked below
		// and the news list used by _setNews.
		NwSDataViewerStatusHeader header_data = this._cmd_user_mypage.getViewer();
		UserData.rest_greet_count = header_data.rest_greet_count;
		header.setData(header_data);
		
		KPIManager.setUserId(this._user_mypage.user.id);
		KPIManager.setUserLevel(this._user_mypage.user.level);
		KPIManager.setCohortVariable(1, TimeManager.getInstallInterval());
		
		// For example, the button animates at 50 of 50 stamina but not at 49 of 50.
		if(header_data.detail.stamina >= header_data.detail.max_stamina)
		{
			quest_button_anim.Play();
		}

		_setBadge();
		_setNews();
		_setCardData();
		_setEvent();
		
		//ログインボーナスかどうか
		if(UserData.is_login_bonus)//ログインボーナスならログインボーナス
		{
			// The flag is cleared before the bonus is shown, so the bonus runs once per set flag
			// and later visits show the banner instead.
			UserData.is_login_bonus = false;
			_loginBonus();
		}
		else//そうでなければバナー
		{
			// _setBannerView is passed as the callback here, so the banner opens through the
			// loading-effect release; the login path passes null and opens the banner only after
			// the bonus closes.
			LoadEffectManager.instance.absoluteRelease(_setBannerView);
		}
	}
	
	private void _loginBonus()
	{
		// The black board stays visible while the bonus instance is up and is hidden again in the
		// callback below.
		black_board.renderer.enabled = true;
		LoadEffectManager.instance.absoluteRelease(null);
		_loginbonus_manager = Instantiate(loginbonus_manager) as LoginBonusMain;
		// When the bonus finishes, the callback hides the board and opens the banner; if the
		// my-page data has an event page URL, it also stores that URL and moves to the
		// WebViewFooter scene.
		_loginbonus_manager.setData
		(
			delegate()
			{
				black_board.renderer.enabled = false;
				_setBannerView();

				string event_page_url = _cmd_user_mypage.getData().event_page_url;
				if(event_page_url != null)
				{
					WebViewManager.instance.cur_url = event_page_url;
					SceneManager.instance.startTopConnect("WebViewFooter");
				}
			}
		);
	}
	
	protected void _setCardData()
	{
		_setAvatar();
		_setCards();
	}
	
	private void _setAvatar()
	{
		long id = this._user_mypage.user.job.avatar.id;
		int ver = this._user_mypage.user.job.avatar.job_avatar_image_version;
		
		// Falls back to 0 when there is no animation data, but the offset below is applied only
		// when animation data exists.
		int avater_cx = this._user_mypage.user.job.avatar.animation != null ? this._user_mypage.user.job.avatar.animation.center_x : 0;
		
		AssetBundleManager.instance.loadTexture (
			AssetType.Job,
			id,
			ver,
			this.gameObject,
			(Texture2D tex) => {
				// The texture arrives asynchronously, so the avatar may already be gone; nothing
				// is drawn then.
				if(avatar == null) return;
				if (this._user_mypage.user.job.avatar.animation != null) {
					// For example, a width of 400, center_x of 150 and scale of 0.5 give an x
					// position of (200 - 150) * 0.5 = 25.
					avatar.transform.localPosition = new Vector3 ( ( tex.width * 0.5f ) - avater_cx,0) * avatar_scale;
				}
				avatar.SetTexture(tex, tex.width * avatar_scale, tex.height * avatar_scale);
			});
	}
	
	private void _setCards()
	{
		// Without a default deck no cards are handed to card_manager.
		if(this._user_mypage.user.default_user_equipment_deck != null) {
			//デッキにカードが有れば
			this.card_manager.setCards(this._user_mypage.user.default_user_equipment_deck.weapons);

		}
	}
	
	private void _setBannerView()
	{
		// The banner URL comes from the configuration response rather than from the my-page data.
		string banner_url = NetworkManager.instance.getNwConfiguration().getData().webview.banner;
		
		WebViewManager.instance.openUrl
		(
			banner_url,
			this.banner_center_pos,
			this.banner_size
			,null,true,false
		);
	}

	private void _setUserNoticeView()
	{
		string announce_url = NetworkManager.instance.getNwConfiguration().getData().webview.recent;
		WebviewWindowManager.instance.open
		(
			announce_url,
			delegate(Hashtable data)
			{
				StartCoroutine(this._returnNoticeView(data));
			}
		);
	}

	/// <summary>
	/// Waits one frame before reading WebViewManager.instance.type; a LOAD type reopens the banner,
	/// and any other type goes to the default handler with the window's data.
	/// </summary>
	private IEnumerator _returnNoticeView(Hashtable data)
	{
		yield return 0;
		if(WebViewManager.instance.type == WebViewManager.DataType.LOAD)
		{
			this._setBannerView();
		}
		else
		{
			WebViewManager.instance.cb_default(data);
		}
	}


	private void _setBadge()
	{
		// Present and notice badges are created only for positive counts, while the chat badge
		// below is always created.
		if(_user_mypage.present_count > 0)
		{
			Badge present_badge = Instantiate(this.base_badge) as Badge;//prefabを複製
			present_badge.setData(_user_mypage.present_count);
			present_badge.transform.position = present_badge_pos;
		}

		
		if(_user_mypage.user_notice_count > 0)
		{
			Badge notice_badge = Instantiate(this.base_badge) as Badge;//prefabを複製
			notice_badge.setData(_user_mypage.user_notice_count);
			notice_badge.transform.position = notice_badge_pos;
		}

		this._chat_badge = Instantiate(base_badge) as Badge;
		this._chat_badge.update(NakamapManager.instance.unread_num);
		this._chat_badge.transform.position = chat_badge_pos;
		// The callback keeps the chat badge in step with unread changes; OnDestroy removes the
		// registration.
		NakamapManager.instance.registUpdateGroupNum(_setChatBadge);
	}

	protected void _setChatBadge(int num)
	{
		this._chat_badge.update(num);
	}
	
	private void _setNews()
	{
		NwSDataViewerStatusHeader viewer = this._cmd_user_mypage.getViewer();
		
		// A null or empty list returns before any invoke is scheduled, so the callbacks never
		// index a missing array.
		if(viewer.notices == null) {
			return;
		}
		
		this._news_num = viewer.notices.Length;//お知らせは順番に繰り返し表示
		
		if(this._news_num == 0)
			return;
		
		this._news_texts = new SpriteText[ this._news_num ];
		
		for(int i=0;i<this._news_num;i++)
		{
			// Each title gets its own clone of news_text, parented under news_label.
			this._news_texts[i] = (SpriteText)Instantiate(this.news_text);
			this._news_texts[i].transform.parent = this.news_label.transform;
			this._news_texts[i].Text = viewer.notices[i].title;
		}
		
		this._target_news_id = 0;
		
		// With a stop time of 5, titles come in at 0, 5, 10 and go out at 3.5, 8.5; with three
		// notices the order is 0, 1, 2, 0.
		InvokeRepeating("cb_newsIn", 0.0f, this.news_stop_time);
		InvokeRepeating("cb_newsOut", this.news_stop_time - 1.5f, this.news_stop_time);
	}
	private void _setEvent()
	{
		if(_user_mypage.event_opening_flag)
		{
			quest_button.gameObject.SetActive(false);
			event_quest_button.gameObject.SetActive(true);
		}
		else
		{
			quest_button.gameObject.SetActive(true);
			event_quest_button.gameObject.SetActive(false);
		}
	}
	
	//お知らせテキストスクロール
	protected void cb_newsIn()
	{
		this._news_texts[ this._target_news_id ].GetComponent<Animation>().Play("NewsTextIn");
	}
	
	protected void cb_newsOut()
	{
		this._news_texts[ this._target_news_id ].GetComponent<Animation>().Play("NewsTextOut");
		// Advances only after the out animation starts, so the next cb_newsIn shows the following
		// title.
		this._target_news_id = this._target_news_id + 1 >= this._news_num ? 0 : this._target_news_id + 1 ;
	}

	protected void cb_pushQuest()
	{
		SceneManager.instance.startTopConnect("Quest");
	}

	/// <summary>
	/// The event quest button leads to the same Quest scene as the normal quest button.
	/// </summary>
	protected void cb_pushEventQuest()
	{
		SceneManager.instance.startTopConnect("Quest");
	}

	protected void cb_pushPresent()
	{
		SceneManager.instance.startTopConnect("Present");
	}

	protected void cb_pushRecent()
	{
		// Opens a web view window for recent notices rather than moving to another scene.
		this._setUserNoticeView();
	}

	protected void cb_pushNotice()
	{
		SceneManager.instance.startTopConnect("Notice");
	}
	protected void cb_pushEnhance()
	{
		SceneManager.instance.startTopConnect("CompositionEnhancement");
	}

	protected void cb_pushEvolution()
	{
		SceneManager.instance.startTopConnect("CompositionEvolution");
	}

	protected void cb_pushBattle()
	{
		SceneManager.instance.startTopConnect("PvPList");
	}
	
	protected void cb_pushChat()
	{
		NakamapManager.instance.openChat(null);
	}

	private void OnDestroy()
	{
		// Clears the callback registered in _setBadge so the unread counter stops calling into
		// this destroyed object.
		NakamapManager.instance.unRegistUpdateGroupNum();
	}
}
