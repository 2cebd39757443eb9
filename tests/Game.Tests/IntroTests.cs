/*
 * Covers the way from a fresh boot to MyPage. It tests account transfer with a right and a wrong
 * password, the opening story and name registration, the notice page, the login bonus, the MyPage
 * buttons and the whole tutorial. Helpers build on GameRun's boot and waits and move screens on by
 * tapping objects or sending the messages their buttons are wired to. Until drives the tutorial in
 * half-second steps of game time. It advances any message bubble whose close button is enabled
 * and, while no bubble is shown, calls an optional action at a set interval. If the condition
 * never holds, it fails naming the tutorial's current type, message and command ids.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class IntroTests
	{
		/// <summary>
		/// Unlike the other helpers, it returns the send result so callers can assert on it.
		/// </summary>
		static bool Send(string obj, string method, string arg = null) { return Player.Program.Send(obj, method, arg); }

		// 保存データなしで起動し、タイトルをタッチして登録画面を開く
		static void BootToRegister()
		{
			// Booting without prefs leaves no saved user, and touching the title leads to the
			// Register scene.
			GameRun.Boot();
			GameRun.Wait(3);
			Assert.True(GameRun.Tap("LoginManager/touch_screen_obj"));
			GameRun.WaitFor(() => Host.LoadedScene == "Register", 20);
			GameRun.Wait(1);
		}

		// 入力欄を押して文字入力ウィンドウに打ち込む
		static void TypeInto(string obj, string method, string text)
		{
			// Sends the field's push message, waits for the text window, types into it, and waits
			// again so the value reaches the field before the caller reads it.
			Assert.True(Send(obj, method));
			GameRun.Wait(0.5f);
			Assert.True(Player.Program.Type("TextFieldWindow", text));
			GameRun.Wait(0.5f);
		}

		// 導入の語りを最後まで進めて名前入力にする
		static void RunIntroStory()
		{
			// pushTransferDontHave starts the story, whose first text is checked after two
			// seconds.
			Assert.True(Send("RegisterManager", "pushTransferDontHave"));
			GameRun.Wait(2);
			Assert.Contains("遥か昔", GameRun.Shown());
			Assert.True(GameRun.Tap("RegisterManager/touch_blocker"));
			GameRun.Wait(1.5f);
			Assert.Contains("\"ようこそ、冒険者ギルドへ！", GameRun.Shown());
			Assert.Contains("\"キャサリン\"", GameRun.Shown());
			// One tap per OpeningData entry runs the remaining lines, with 0.2 seconds between
			// taps.
			for (int i = 0; i < OpeningData.Length(); i++)
			{
				Assert.True(GameRun.Tap("RegisterManager/touch_blocker"));
				GameRun.Wait(0.2f);
			}
			GameRun.Wait(1.5f);
			// The name form counts as open once create_name_obj sits at the origin.
			Assert.Equal(Vector3.zero, Player.Program.Find("RegisterManager/create_name_obj").transform.position);
		}

		// お知らせのページが開いたら読み込み完了を送る（マイページへ戻る）
		static void PassNotice()
		{
			GameRun.WaitFor(() => Host.LoadedScene == "Notice", 20);
			// Waits for the notice URL in Shown before firing the web view's load event, which
			// then leads to MyPage.
			GameRun.WaitFor(() => GameRun.Shown().Contains("\"https://localhost/web/notice\""), 5);
			Assert.True(Send("WebViewManager", "pageEvent", "{\"type\":\"load\"}"));
			GameRun.WaitFor(() => Host.LoadedScene == "MyPage", 20);
		}

		// 説明の吹き出しを読み進めながら、条件が満たされるまで進める（every 秒ごとに act で画面を触る）
		static void Until(System.Func<bool> done, float seconds = 60, System.Action act = null, float every = 8)
		{
			float next = 0;
			// seconds is game time counted in 0.5-second steps, matching the Wait at the end of
			// each pass.
			for (float t = 0; t < seconds && !done(); t += 0.5f)
			{
				// 閉じるボタンが押せるようになった吹き出しを進める
				if (GameRun.Shown().Contains("message_prefab/close_button [button]\n")) GameRun.Tap("message_prefab/close_button");
				// act runs at t = 0 and then no sooner than every seconds after its last run, and
				// only while no message_prefab is shown. With every = 3 it fires at 0, 3, 6 and so
				// on, unless a bubble delays it; the next run then counts from when it actually
				// fired.
				if (act != null && t >= next && !GameRun.Shown().Contains("message_prefab/"))
				{
					act();
					next = t + every;
				}
				GameRun.Wait(0.5f);
			}
			Assert.True(done(), "tutorial stopped at " + TutorialManager.curTutorialType + " msg " + TutorialManager.cur_msg_id + " cmd " + TutorialManager.cur_cmd_id + "; scenes: " + string.Join(",", Host.LoadedScenes));
		}

		// クエストの画面を押して進める（出来事の窓が開いていれば閉じる）
		static void Roll() { GameRun.Tap(GameRun.Shown().Contains("detail_manager/delete_button [button]") ? "detail_manager/delete_button" : "QuestManager/touch_screen"); }

		/// <summary>
		/// The scene only has to be among the loaded scenes, not the last one loaded.
		/// </summary>
		static bool In(TutorialType type, string scene) { return TutorialManager.curTutorialType == type && Host.LoadedScenes.Contains(scene); }

		[Fact]
		public void TransferWithIdAndPasswordOpensMyPage()
		{
			BootToRegister();
			Assert.True(Send("RegisterManager", "pushTransferHave"));
			GameRun.Wait(1);
			TypeInto("TransferInputManager", "pushTextBoxID", "100001001");
			TypeInto("TransferInputManager", "pushTextBoxPwd", "pass1001");
			Assert.True(GameRun.Tap("TransferInputManager/btn_transfer"));
			GameRun.WaitFor(() => GameRun.Shown().Contains(TextManager.getText("register_popup_success_transfer")), 20);
			// A transfer stores the typed id and password as the user name and password, and the
			// tutorial counts as finished.
			Assert.Equal("100001001", UserData.userName);
			Assert.Equal("pass1001", UserData.password);
			Assert.True(TutorialManager.isEnd());
			Assert.True(GameRun.Tap("PopupOk"));
			PassNotice();
		}

		[Fact]
		public void TransferWithWrongPasswordShowsTheError()
		{
			BootToRegister();
			Assert.True(Send("RegisterManager", "pushTransferHave"));
			GameRun.Wait(1);
			TypeInto("TransferInputManager", "pushTextBoxID", "100001001");
			TypeInto("TransferInputManager", "pushTextBoxPwd", "wrong");
			Assert.True(GameRun.Tap("TransferInputManager/btn_transfer"));
			// The failure text holds a newline that Shown renders as a backslash and n, so the
			// expected text is escaped the same way.
			GameRun.WaitFor(() => GameRun.Shown().Contains(TextManager.getText("register_popup_failed_transfer").Replace("\n", "\\n")), 20);
			// On failure nothing is stored, and OK returns to Register.
			Assert.True(string.IsNullOrEmpty(UserData.userName));
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.Wait(1);
			Assert.Equal("Register", Host.LoadedScene);
		}

		[Fact]
		public void NewPlayerTellsTheStoryCreatesThePlayerAndStartsTheTutorial()
		{
			BootToRegister();
			RunIntroStory();
			TypeInto("RegisterCreateNameManager", "pushTextBox", "Hero");
			Assert.True(GameRun.Tap("RegisterCreateNameManager/confirm_btn"));
			GameRun.Wait(1);
			Assert.Contains("local_window_prefab/name_txt \"Hero\"", GameRun.Shown());
			Assert.True(Send("local_window_prefab", "pushConform"));
			GameRun.WaitFor(() => Host.LoadedScene == "SelectJob", 20);
			// Registration yields user 1002 with a matching name and password, stores the nickname
			// and an access token, and starts the tutorial at SELECT_JOB.
			Assert.Equal("user1002", UserData.userName);
			Assert.Equal("pass1002", UserData.password);
			Assert.Equal(1002L, UserData.userId);
			Assert.Equal("Hero", UserData.nickname);
			Assert.False(string.IsNullOrEmpty(NwConfig.access_token));
			Assert.True(GameController.is_tutorial_flag);
			Assert.Equal(TutorialType.SELECT_JOB, TutorialManager.curTutorialType);
		}

		[Fact]
		public void TooShortNameLeavesTheButtonOffAndSendsNothing()
		{
			BootToRegister();
			RunIntroStory();
			Assert.Contains("\"" + TextManager.getText("register_warining_text") + "\"", GameRun.Shown());
			// A one-letter name leaves confirm disabled. GameRun.Tap returns false for it, and no
			// confirmation window appears.
			TypeInto("RegisterCreateNameManager", "pushTextBox", "A");
			Assert.Contains("RegisterCreateNameManager/confirm_btn [button off]", GameRun.Shown());
			Assert.False(GameRun.Tap("RegisterCreateNameManager/confirm_btn"));
			GameRun.Wait(1);
			Assert.DoesNotContain("local_window_prefab/name_txt", GameRun.Shown());
			Assert.True(string.IsNullOrEmpty(UserData.userName));
			Assert.Equal("Register", Host.LoadedScene);
		}

		[Fact]
		public void NoticeComesFirstInASessionAndFromTheMyPageButton()
		{
			// Uses the same prefs as LoginToMyPage without its built-in notice step, so the notice
			// is checked after login and again after cb_pushNotice.
			GameRun.Boot("user_name=user1001", "password=pass1001", "user_id=1001", "tutorial_id=-1");
			GameRun.Wait(3);
			Assert.True(GameRun.Tap("LoginManager/touch_screen_obj"));
			PassNotice();
			GameRun.Wait(3);
			Assert.True(Send("MyPageManager", "cb_pushNotice"));
			PassNotice();
		}

		[Fact]
		public void LoginBonusIsShownOverMyPageAndClosesToTheEventPage()
		{
			GameRun.LoginToMyPage();
			GameRun.Wait(1);
			Assert.Contains("loginbonus_prefab/title_text \"ログインボーナス\"", GameRun.Shown());
			Assert.Contains("loginbonus_prefab/item_2/stamp", GameRun.Shown());
			// The first screen tap moves to the reward detail, and the second closes the bonus,
			// after which the event page opens in WebViewFooter.
			Assert.True(GameRun.Tap("loginbonus_prefab/screen_button"));
			GameRun.Wait(1);
			Assert.Contains("detail_prefab/title_text \"" + TextManager.getText("loginbonus_receive_title") + "\"", GameRun.Shown());
			Assert.Contains("detail_prefab/chara_board/txt_message \"今日もログインありがとう！\"", GameRun.Shown());
			Assert.Contains("detail_prefab/text_1 \"ブロンズソード\"", GameRun.Shown());
			Assert.True(GameRun.Tap("loginbonus_prefab/screen_button"));
			GameRun.Wait(2);
			Assert.DoesNotContain("loginbonus_prefab", GameRun.Shown());
			// 開催中のイベントがあればそのページへ
			GameRun.WaitFor(() => Host.LoadedScene == "WebViewFooter", 20);
			GameRun.Wait(1);
			Assert.Contains("\"https://localhost/web/event\"", GameRun.Shown());
		}

		[Fact]
		public void MyPageShowsThePlayerAndItsButtonsOpenTheirScreens()
		{
			GameRun.LoginToMyPage();
			string shown = GameRun.Shown();
			Assert.Contains("header/txt_level \"12\"", shown);
			Assert.Contains("header/txt_stamina \"30/40\"", shown);
			Assert.Contains("header/txt_gold \"12000\"", shown);
			Assert.Contains("news_text_prefab \"夏のイベント開催中！\"", shown);
			Assert.Contains("num_text \"3\"", shown);
			Assert.DoesNotContain("base_window", shown);
			Assert.Equal("リオ", UserData.nickname);

			var screens = new[] {
				("cb_pushPresent", new[] { "Present" }),
				("cb_pushEnhance", new[] { "CompositionEnhancement" }),
				("cb_pushEvolution", new[] { "CompositionEvolution" }),
				("cb_pushBattle", new[] { "PvPList" }),
				// 開催中はイベントのクエストボタン
				("MyPageManager/event_quest_button", new[] { "Quest", "QuestBoss", "AreaMap" }),
			};
			foreach (var (button, scenes) in screens)
			{
				// A cb_ prefix means a MyPageManager message; other entries name an object to tap.
				// Reaching any of the listed scenes counts as arrival.
				Assert.True(button.StartsWith("cb_") ? Send("MyPageManager", button) : GameRun.Tap(button));
				GameRun.WaitFor(() => scenes.Contains(Host.LoadedScene), 20);
				GameRun.Wait(2);
				// The button is passed as the assertion message, so a failure names the screen
				// whose footer could not be tapped.
				Assert.True(GameRun.Tap("Footer_MyPage"), button);
				GameRun.WaitFor(() => Host.LoadedScene == "MyPage", 20);
				GameRun.Wait(2);
			}
			Assert.True(Send("MyPageManager", "cb_pushRecent"));
			GameRun.Wait(1);
			Assert.Contains("\"https://localhost/web/recent\"", GameRun.Shown());
			// 窓の閉じるボタンで窓もページも閉じる
			Assert.True(GameRun.Tap("base_window_prefab/button_close"));
			GameRun.Wait(1);
			Assert.DoesNotContain("base_window_prefab", GameRun.Shown());
			Assert.DoesNotContain("\"https://localhost/web/recent\"", GameRun.Shown());
			// Here only the chat send is asserted; ChatTests checks what the chat then shows.
			Assert.True(Send("MyPageManager", "cb_pushChat"));
		}

		[Fact]
		public void TutorialRunsFromTheJobChoiceThroughItsScenesToMyPage()
		{
			BootToRegister();
			RunIntroStory();
			TypeInto("RegisterCreateNameManager", "pushTextBox", "Hero");
			Assert.True(GameRun.Tap("RegisterCreateNameManager/confirm_btn"));
			GameRun.Wait(1);
			Assert.True(Send("local_window_prefab", "pushConform"));
			GameRun.WaitFor(() => Host.LoadedScene == "SelectJob", 20);
			GameRun.Wait(2);

			// 職業選択
			Assert.Contains("job_name \"ソードマン\"", GameRun.Shown());
			// The job is chosen through a Yes popup, after which select_job_id is 1 for ソードマン.
			Assert.True(Send("SelectJobManager", "pushDecision"));
			GameRun.Wait(1);
			Assert.Contains("ソードマンでよろしいですか？", GameRun.Shown());
			Assert.True(GameRun.Tap("PopupYes"));
			GameRun.Wait(2);
			Assert.Equal(1, TutorialManager.select_job_id);
			Assert.Contains("職業が決まりました！", GameRun.Shown());
			Assert.True(Send("SelectJobManager", "pushStart"));

			// クエスト → 負けるボス戦 → デッキ
			Until(() => In(TutorialType.QUEST_1, "Quest") && TutorialManager.cur_msg_id == 2, 20);
			// Roll repeats under Until until the tutorial reaches QUEST_BOSS_1 in QuestBoss,
			// within 90 seconds.
			Until(() => In(TutorialType.QUEST_BOSS_1, "QuestBoss"), 90, Roll);
			Until(() => TutorialManager.cur_msg_id == 11, 20);
			// At message 11 the battle is started by sending the button's message.
			Assert.True(Send("QuestBossManager", "cb_pushBattle"));
			// The first boss battle leads into the DECK step, and the longer limit covers the
			// battle and the scene changes.
			Until(() => In(TutorialType.DECK, "Deck") && TutorialManager.cur_msg_id == 21, 120);

			// デッキを保存してもう一度クエスト → 勝つボス戦 → クエストクリア
			Assert.True(GameRun.Tap("DeckEdit/save_button"));
			Until(() => GameRun.Shown().Contains("PopupOk"), 20);
			Assert.True(GameRun.Tap("PopupOk"));
			Until(() => In(TutorialType.QUEST_BOSS_2, "QuestBoss") && TutorialManager.cur_msg_id == 31, 90, Roll);
			Assert.True(Send("QuestBossManager", "cb_pushBattle"));
			// Touching every 3 seconds plays the battle through to message 33 in QuestClear.
			Until(() => Host.LoadedScenes.Contains("QuestClear") && TutorialManager.cur_msg_id == 33, 120, Player.Program.Touch, 3);
			Assert.True(Send("QuestClearManager", "cb_pushClose"));

			// レイドボス → 進化
			Until(() => In(TutorialType.RAID_BATTLE, "RaidTop") && TutorialManager.cur_msg_id == 51, 90, Roll);
			Assert.True(GameRun.Tap("RaidTopManager/btn_bp3"));
			// The action touches the screen and, once RaidResult is loaded, also sends its next
			// message, until EVOLUTION reaches message 61.
			Until(() => In(TutorialType.EVOLUTION, "CompositionEvolution") && TutorialManager.cur_msg_id == 61, 120, () => { Player.Program.Touch(); if (Host.LoadedScenes.Contains("RaidResult")) Send("RaidResultManager", "cb_pushNext"); }, 3);
			// Evolution picks weapon_5001, starts, and closes the result window, each step waiting
			// for the next message id (62, then 63).
			Assert.True(Send("weapon_5001", "touchMe"));
			Until(() => TutorialManager.cur_msg_id == 62, 20);
			Assert.True(GameRun.Tap("CompositonEvolutionManager/start_button"));
			Until(() => TutorialManager.cur_msg_id == 63, 30);
			Assert.True(Send("weapon_result_window_prefab", "pushClose"));

			// 結果画面 → チュートリアル終了 → マイページ
			Until(() => In(TutorialType.TUTORIAL, "TutorialResult"), 20);
			GameRun.Wait(1);
			Assert.Contains("\"" + TextManager.getText("tutorial_result_title") + "\"", GameRun.Shown());
			// 結果の絵の行（TUTORIAL_RESULT の枚数）
			Assert.Equal(3, GameRun.Shown().Split('\n').Count(l => l.TrimEnd().EndsWith("Mover/base_item_prefab")));
			Assert.True(Send("TutorialResult", "cb_pushNext"));
			Assert.Contains("\"" + TextManager.getText("tutorial_result_end_title") + "\"", GameRun.Shown());
			Assert.True(Send("TutorialResult", "cb_pushEnd"));
			PassNotice();
			// After End and the notice, the tutorial is over and is_tutorial_flag is cleared.
			Assert.True(TutorialManager.isEnd());
			Assert.False(GameController.is_tutorial_flag);
		}
	}
}
