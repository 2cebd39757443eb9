/*
 * Walks the quest flow from MyPage: the area map and its sub-areas, a story with branches, and
 * exploring one step at a time along a script on the test server. It also covers a stamina
 * shortage, recovery with an item, a raid boss met on the way, the quest boss battle and a helper
 * met along the way. StartQuest chains ToAreaMap and OpenSubArea. Roll then advances one step,
 * closing any event window first. Elements are found through the printed display, where a trailing
 * "[button]" marks what Roll waits to tap. Tests that replace a server answer clear it in finally.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class QuestTests
	{
		// MyPage のクエストボタンから（未完了クエストがなければ）エリアマップへ
		static void ToAreaMap(string user = "user1001")
		{
			// The user parameter lets a test log in as another account with a different server
			// script, as the helper test does.
			GameRun.LoginToMyPage(user);
			Assert.True(GameRun.Tap("MyPageManager/event_quest_button"));
			// Waiting for the first area's label, not only the scene, makes sure the map is drawn
			// before it is tapped.
			GameRun.WaitFor(() => Host.LoadedScene == "AreaMap" && GameRun.Shown().Contains("area_label_text_prefab \"はじまりの草原\""), 20);
		}

		// エリア（はじまりの草原）を押し、その k 番目のサブエリアを押す
		static void OpenSubArea(int k)
		{
			Assert.True(GameRun.Tap("area_map/base_area_prefab/main_area_sprite"));
			// Half a second lets the sub-area objects appear before one is tapped.
			GameRun.Wait(0.5f);
			Assert.True(GameRun.Tap("base_area_prefab/base_sub_area_prefab#" + k + "/sprite"));
		}

		// ストーリーのないサブエリアのクエスト一覧から k 番目のクエストを始める
		static void StartQuest(int k, string user = "user1001")
		{
			ToAreaMap(user);
			OpenSubArea(2);
			// This quest name shows that the second sub-area opened its quest list rather than a
			// story.
			GameRun.WaitFor(() => Shows("list_item_prefab/quest_name_text \"迷いの森\""), 20);
			Assert.True(Player.Program.Send("list_item_prefab#" + k, "cb_pushQuest"));
			// The header's stamina text confirms the quest screen has its data. The two seconds
			// after it let the screen settle before the first touch.
			GameRun.WaitFor(() => Host.LoadedScene == "Quest" && GameRun.Shown().Contains("QuestManager/header/txt_stamina \"30/40\""), 20);
			GameRun.Wait(2);
		}

		static bool Shows(string text) { return GameRun.Shown().Contains(text); }

		// 出来事の窓が開いていれば閉じ、画面が押せるようになったら押して一マス進む
		static void Roll()
		{
			// The closure taps the event window's close button whenever it shows, and it reports
			// done only once the touch screen is printed as a button. Each call therefore advances
			// exactly one step, and 40 is the limit passed for the wait.
			GameRun.WaitFor(() => { if (Shows("detail_manager/delete_button [button]")) GameRun.Tap("detail_manager/delete_button"); return Shows("QuestManager/touch_screen [button]"); }, 40);
			Assert.True(GameRun.Tap("QuestManager/touch_screen"));
		}

		[Fact]
		public void AreaMapListsQuestsAndStartsOne()
		{
			ToAreaMap();
			Assert.True(Shows("area_label_text_prefab \"灼熱の火山\""));
			// 初めての案内を閉じ、エリアを押してから覆いを押すとサブエリアは閉じる
			for (int i = 0; i < 5 && Shows("help_msg_prefs/close_button [button]"); i++) { Assert.True(GameRun.Tap("help_msg_prefs/close_button")); GameRun.Wait(2); }
			Assert.False(Shows("help_msg_prefs"));
			Assert.True(GameRun.Tap("area_map/base_area_prefab/main_area_sprite"));
			GameRun.Wait(0.5f);
			Assert.True(GameRun.Tap("AreaMapManager/map_filter"));
			GameRun.Wait(0.5f);
			Assert.False(Shows("base_sub_area_prefab"));
			OpenSubArea(2);
			GameRun.WaitFor(() => Shows("list_item_prefab/quest_name_text \"迷いの森\""), 20);
			// 戻るボタンでエリアの選択に戻り、もう一度開く
			Assert.True(GameRun.Tap("AreaMapManager/btn_back"));
			// Back returns to the area choice, so the sub-area objects disappear before the area
			// is opened again.
			GameRun.WaitFor(() => !Shows("base_sub_area_prefab"), 5);
			OpenSubArea(2);
			Assert.True(Shows("list_item_prefab/quest_name_text \"はじまりの草原\""));
			// The first quest's stamina cost is read from its list item before that quest is
			// started.
			Assert.True(Shows("list_item_prefab/use_stamina_text \"35\""));
			Assert.True(Player.Program.Send("list_item_prefab#1", "cb_pushQuest"));
			GameRun.WaitFor(() => Host.LoadedScene == "Quest" && Shows("QuestManager/header/txt_stamina \"30/40\""), 20);
			// お知らせの帯からお知らせへ
			GameRun.Wait(2);
			Assert.True(GameRun.Tap("QuestManager/news_label"));
			GameRun.WaitFor(() => Host.LoadedScene == "Notice", 20);
		}

		// 分岐の窓が出るまで読み進め、問いに答えてその返事を待つ
		static void AnswerBranch(string question, string choice, string reply)
		{
			// At most ten taps on next, one second apart, are made. If the branch window still
			// isn't shown, the question check fails.
			for (int i = 0; i < 10 && !Shows("story_prefs/branch_window"); i++)
			{
				Assert.True(GameRun.Tap("story_prefs/next_button"));
				GameRun.Wait(1);
			}
			Assert.True(Shows("story_prefs/msg_text \"" + question + "\""));
			// The chosen answer is sent to the branch window as a method name, pushYes or pushNo.
			Assert.True(Player.Program.Send("story_prefs/branch_window", choice));
			GameRun.WaitFor(() => Shows("story_prefs/msg_text \"" + reply + "\""), 5);
		}

		[Fact]
		public void StoryIsReadThroughItsBranchesThenTheQuestListOpens()
		{
			ToAreaMap();
			OpenSubArea(1);
			// キャラのいない地の文から始まる
			GameRun.WaitFor(() => Shows("story_prefs/msg_text \"草原に朝が来た。\""), 20);
			// 二つ目の分岐でも同じ窓が出る
			AnswerBranch("一緒に行ってみる？", "pushYes", "頼もしいわ！");
			AnswerBranch("薬草も持っていく？", "pushNo", "じゃあ、出発ね。");
			Assert.True(GameRun.Tap("story_prefs/next_button"));
			// 読み終えると既読を送り、クエスト一覧を出す
			GameRun.WaitFor(() => !Shows("story_prefs") && Shows("AreaMapManager/list_label \"はじまりの草原 Lv2-2\""), 20);
			Assert.True(Shows("list_item_prefab/quest_name_text \"はじまりの草原\""));
		}

		[Fact]
		public void ExploringStepsThroughEnemyGoldAndTreasure()
		{
			// サーバの台本の順に一マスずつ
			StartQuest(1);
			Roll();
			GameRun.WaitFor(() => Shows("detail_manager/title_text \"スタミナが2回復した！\""), 40);
			Roll();
			GameRun.WaitFor(() => Shows("detail_manager/title_text \"120ゴールドを手に入れた！\""), 40);
			// The sub text shows gold before and after the 120 found: 12060 plus 120 is 12180.
			Assert.True(Shows("detail_manager/sub_text \"所持金 12060 → 12180\""));
			Roll();
			GameRun.WaitFor(() => Shows("detail_manager/title_text \"スタミナ回復薬を1個手に入れた！\""), 40);
		}

		[Fact]
		public void StaminaShortAnswerOpensTheRecoveryWindow()
		{
			StartQuest(1);
			try
			{
				// サーバがスタミナ不足と答える
				GameRun.Server.SetAnswer("POST", "users/@me/quests/_", "{\"_status\":400,\"error\":\"stamina_shortage\"}");
				Assert.True(GameRun.Tap("QuestManager/touch_screen"));
				GameRun.WaitFor(() => Shows("QuestManager/recovery_manager\n") && Shows("recovery_manager/title_text \"スタミナ回復\""), 20);
				// Three items are in hand, but the negative button closes without using one, so
				// stamina stays at 30/40.
				Assert.True(Shows("recovery_manager/num_text \"所持数：3\""));
				Assert.True(GameRun.Tap("QuestManager/recovery_manager/negativeButtonCollider"));
				GameRun.WaitFor(() => !Shows("QuestManager/recovery_manager\n"), 10);
				Assert.True(Shows("QuestManager/header/txt_stamina \"30/40\""));
			}
			finally { GameRun.Server.SetAnswer("POST", "users/@me/quests/_", null); }
		}

		[Fact]
		public void StaminaRecoversWithAnItem()
		{
			StartQuest(2);
			Assert.True(GameRun.Tap("QuestManager/touch_screen"));
			GameRun.WaitFor(() => Shows("QuestManager/recovery_manager\n"), 20);
			GameRun.Wait(2);
			Assert.True(GameRun.Tap("QuestManager/recovery_manager/positiveButtonCollider"));
			// Using an item takes stamina from 30 to the full 40, and the header shows it once the
			// window is gone.
			GameRun.WaitFor(() => !Shows("QuestManager/recovery_manager\n") && Shows("QuestManager/header/txt_stamina \"40/40\""), 20);
		}

		[Fact]
		public void RaidBossMetWhileExploringReturnsToTheQuestAndTheQuestBossIsCleared()
		{
			StartQuest(1);
			// 台本の 5 マス目でレイドボスに出会い、レイドトップへ（フッターは使える）
			for (int i = 0; i < 5; i++) Roll();
			GameRun.WaitFor(() => Host.LoadedScene == "RaidTop" && Shows("Footer_RaidList [button]\n"), 20);
			// 戻るとクエストへ、6 マス目でクエストボスと戦う
			Assert.True(GameRun.Tap("RaidTopManager/return_button"));
			// Returning from RaidTop re-enters the quest with stamina unchanged at 30/40.
			GameRun.WaitFor(() => Host.LoadedScene == "Quest" && Shows("QuestManager/header/txt_stamina \"30/40\""), 20);
			Roll();
			GameRun.WaitFor(() => Host.LoadedScene == "QuestBoss" && Shows("QuestBossManager/enemy_name_text \"草原の主ゴブリンキング\""), 60);
			GameRun.Wait(1);
			// cb_pushBattle goes straight to the boss manager, as its battle button would.
			Assert.True(Player.Program.Send("QuestBossManager", "cb_pushBattle"));
			// The shared battle playback from RaidTests returns the end display, where the boss
			// must be at 0 of 3000.
			Assert.Contains("ui_manager/enemy_hp_text \"0/3000\"", RaidTests.PlayBattleToResult("QuestClear"));
			GameRun.WaitFor(() => Shows("QuestClearManager/get_item_window\n"), 30);
			Assert.True(Shows("get_item_window/item_name \"スライムゼリー\""));
			// 手に入れた物の窓を閉じるとエリアマップへ
			Assert.True(Player.Program.Send("QuestClearManager/get_item_window", "cb_pushClose"));
			GameRun.WaitFor(() => Host.LoadedScene == "AreaMap" && Shows("area_label_text_prefab \"はじまりの草原\""), 30);
		}

		[Fact]
		public void HelperMetOnTheWayIsGreetedAndMadeAFavourite()
		{
			// 新しいプレイヤーの台本は助っ人（ミナ）に出会う一マス
			StartQuest(1, "user1002");
			Assert.True(GameRun.Tap("QuestManager/touch_screen"));
			GameRun.WaitFor(() => Shows("detail_manager/delete_button [button]"), 40);
			Assert.True(GameRun.Tap("detail_manager/delete_button"));
			GameRun.WaitFor(() => Shows("friend_manager/name_text \"ミナ\"") && Shows("friend_manager/greeting_button [button]"), 20);
			Assert.True(GameRun.Tap("friend_manager/greeting_button"));
			// The greeting text is typed into the text field window, and the reply shows in
			// main_text.
			Assert.True(Player.Program.Type("TextFieldWindow", "よろしく"));
			GameRun.WaitFor(() => Shows("friend_manager/main_text \"挨拶しました！\""), 20);
			GameRun.Wait(1);
			Assert.True(GameRun.Tap("friend_manager/favorite_button"));
			// After the favourite is made, its button is printed as "[button off]".
			GameRun.WaitFor(() => Shows("friend_manager/main_text \"お気に入りのプレイヤーに出会った！\"") && Shows("favorite_button [button off]"), 20);
		}
	}
}
