using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class QuestTests
	{
		// MyPage のクエストボタンから（未完了クエストがなければ）エリアマップへ
		static void ToAreaMap()
		{
			GameRun.LoginToMyPage();
			Assert.True(Player.Program.Send("MyPageManager", "cb_pushQuest"));
			GameRun.WaitFor(() => Host.LoadedScene == "AreaMap" && GameRun.Shown().Contains("area_label_text \"はじまりの草原\""), 20);
		}

		static GameObject[] Objects(string path)
		{
			return Host.AllActiveObjects().Where(g => ("/" + Host.PathOf(g)).EndsWith("/" + path)).ToArray();
		}

		// エリア（はじまりの草原）を押し、その index 番目のサブエリアを押す
		static void OpenSubArea(int index)
		{
			Assert.True(Player.Program.Send("area_map/base_area_prefab", "cb_pushMain"));
			GameRun.Wait(0.5f);
			Objects("base_area_prefab/base_sub_area_prefab")[index].SendMessage("cb_pushSub");
		}

		// ストーリーのないサブエリアのクエスト一覧から index 番目のクエストを始める
		static void StartQuest(int index)
		{
			ToAreaMap();
			OpenSubArea(1);
			GameRun.WaitFor(() => Objects("list_item_prefab").Length == 2, 20);
			Objects("list_item_prefab")[index].SendMessage("cb_pushQuest");
			GameRun.WaitFor(() => Host.LoadedScene == "Quest" && GameRun.Shown().Contains("QuestManager/header/txt_stamina \"30/40\""), 20);
			GameRun.Wait(2);
		}

		// クエストの一マス分の答え（サーバの台本の n 番目）
		static string Step(int n)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "data", "POST", "users", "@me", "quests", "_.json");
			return JsonNode.Parse(File.ReadAllText(file))["_sequence"][n].ToJsonString();
		}

		static void Roll(int n)
		{
			GameRun.Server.SetAnswer("POST", "users/@me/quests/_", Step(n));
			Assert.True(Player.Program.Send("QuestManager", "cb_pushQuest"));
		}

		static bool Shows(string text) { return GameRun.Shown().Contains(text); }

		[Fact]
		public void AreaMapListsQuestsAndStartsOne()
		{
			ToAreaMap();
			Assert.True(Shows("area_label_text \"灼熱の火山\""));
			OpenSubArea(1);
			GameRun.WaitFor(() => Shows("list_item_prefab/quest_name_text \"迷いの森\""), 20);
			Assert.True(Shows("list_item_prefab/quest_name_text \"はじまりの草原\""));
			Assert.True(Shows("list_item_prefab/use_stamina_text \"35\""));
			Objects("list_item_prefab")[0].SendMessage("cb_pushQuest");
			GameRun.WaitFor(() => Host.LoadedScene == "Quest" && Shows("QuestManager/header/txt_stamina \"30/40\""), 20);
		}

		[Fact]
		public void StoryIsReadThroughItsBranchThenTheQuestListOpens()
		{
			ToAreaMap();
			OpenSubArea(0);
			GameRun.WaitFor(() => Shows("story_prefs/msg_text \"ようこそ、冒険者さん。\""), 20);
			for (int i = 0; i < 10 && Objects("story_prefs/branch_window").Length == 0; i++)
			{
				Assert.True(Player.Program.Send("story_prefs", "cb_pushNext"));
				GameRun.Wait(1);
			}
			Assert.True(Shows("story_prefs/msg_text \"一緒に行ってみる？\""));
			Assert.True(Player.Program.Send("story_prefs/branch_window", "pushYes"));
			GameRun.WaitFor(() => Shows("story_prefs/msg_text \"頼もしいわ！\""), 5);
			Assert.True(Player.Program.Send("story_prefs", "cb_pushNext"));
			// 読み終えると既読を送り、クエスト一覧を出す
			GameRun.WaitFor(() => Objects("story_prefs").Length == 0 && Shows("AreaMapManager/list_label \"はじまりの草原 Lv2-2\""), 20);
			Assert.True(Shows("list_item_prefab/quest_name_text \"はじまりの草原\""));
		}

		[Fact]
		public void ExploringStepsThroughEnemyGoldAndTreasure()
		{
			StartQuest(0);
			try
			{
				Roll(0);
				GameRun.WaitFor(() => Shows("detail_manager/title_text \"スタミナが2回復した！\""), 40);
				GameRun.Wait(5);
				Roll(1);
				GameRun.WaitFor(() => Shows("detail_manager/title_text \"120ゴールドを手に入れた！\""), 40);
				Assert.True(Shows("detail_manager/sub_text \"所持金 12060 → 12180\""));
				GameRun.Wait(5);
				Roll(2);
				GameRun.WaitFor(() => Shows("detail_manager/title_text \"スタミナ回復薬を1個手に入れた！\""), 40);
			}
			finally { GameRun.Server.SetAnswer("POST", "users/@me/quests/_", null); }
		}

		[Fact]
		public void StaminaShortAnswerOpensTheRecoveryWindow()
		{
			StartQuest(0);
			try
			{
				// サーバがスタミナ不足と答える
				GameRun.Server.SetAnswer("POST", "users/@me/quests/_", "{\"_status\":400,\"error\":\"stamina_shortage\"}");
				Assert.True(Player.Program.Send("QuestManager", "cb_pushQuest"));
				GameRun.WaitFor(() => Objects("QuestManager/recovery_manager").Length == 1 && Shows("recovery_manager/title_text \"スタミナ回復\""), 20);
				Assert.True(Shows("recovery_manager/num_text \"所持数：3\""));
				Assert.True(Player.Program.Send("QuestManager/recovery_manager", "cb_pushNo"));
				GameRun.WaitFor(() => Objects("QuestManager/recovery_manager").Length == 0, 10);
				Assert.True(Shows("QuestManager/header/txt_stamina \"30/40\""));
			}
			finally { GameRun.Server.SetAnswer("POST", "users/@me/quests/_", null); }
		}

		[Fact]
		public void StaminaRecoversWithAnItem()
		{
			StartQuest(1);
			Assert.True(Player.Program.Send("QuestManager", "cb_pushQuest"));
			GameRun.WaitFor(() => Objects("QuestManager/recovery_manager").Length == 1, 20);
			GameRun.Wait(2);
			Assert.True(Player.Program.Send("QuestManager/recovery_manager", "cb_pushYes"));
			GameRun.WaitFor(() => Objects("QuestManager/recovery_manager").Length == 0 && Shows("QuestManager/header/txt_stamina \"40/40\""), 20);
		}

		[Fact]
		public void QuestBossBattleClearsTheQuestBackToAreaMap()
		{
			StartQuest(0);
			try
			{
				Roll(5);
				GameRun.WaitFor(() => Host.LoadedScene == "QuestBoss" && Shows("QuestBossManager/enemy_name_text \"草原の主ゴブリンキング\""), 60);
				GameRun.Wait(1);
				Assert.True(Player.Program.Send("QuestBossManager", "cb_pushBattle"));
				// 戦闘の台本を最後まで再生し、タッチしてクリアへ
				GameRun.WaitFor(() => Host.LoadedScenes.Contains("RaidBattle") && Objects("Raid/RaidBattleManager/touch_screen").Length == 0, 30);
				GameRun.WaitFor(() => Objects("Raid/RaidBattleManager/touch_screen").Length == 1, 120);
				GameRun.Wait(0.5f);
				Host.Press(Vector3.zero);
				GameRun.Wait(0.1f);
				Host.Release();
				GameRun.WaitFor(() => Host.LoadedScenes.Contains("QuestClear") && Objects("QuestClearManager/get_item_window").Length == 1, 30);
				Assert.True(Shows("get_item_window/item_name \"スライムゼリー\""));
				// 手に入れた物の窓を閉じるとエリアマップへ
				Assert.True(Player.Program.Send("QuestClearManager/get_item_window", "cb_pushClose"));
				GameRun.WaitFor(() => Host.LoadedScene == "AreaMap" && Shows("area_label_text \"はじまりの草原\""), 30);
			}
			finally { GameRun.Server.SetAnswer("POST", "users/@me/quests/_", null); }
		}

		[Fact]
		public void HelperMetOnTheWayIsGreetedAndMadeAFavourite()
		{
			// 新しいプレイヤーの台本は助っ人（ミナ）に出会う一マス
			GameRun.LoginToMyPage("user1002");
			Assert.True(Player.Program.Send("MyPageManager", "cb_pushQuest"));
			GameRun.WaitFor(() => Host.LoadedScene == "AreaMap" && Shows("area_label_text \"はじまりの草原\""), 20);
			Assert.True(Player.Program.Send("area_map/base_area_prefab", "cb_pushMain"));
			GameRun.Wait(0.5f);
			Assert.True(Player.Program.Send("base_sub_area_prefab#2", "cb_pushSub"));
			GameRun.WaitFor(() => Objects("list_item_prefab").Length == 2, 20);
			Assert.True(Player.Program.Send("list_item_prefab#1", "cb_pushQuest"));
			GameRun.WaitFor(() => Host.LoadedScene == "Quest" && Shows("QuestManager/header/txt_stamina \"30/40\""), 20);
			GameRun.Wait(2);
			Assert.True(Player.Program.Send("QuestManager", "cb_pushQuest"));
			GameRun.WaitFor(() => Shows("detail_manager/delete_button [button]"), 40);
			Assert.True(Player.Program.Send("detail_manager", "cb_pushDelete"));
			GameRun.WaitFor(() => Shows("friend_manager/name_text \"ミナ\"") && Shows("friend_manager/greeting_button [button]"), 20);
			Assert.True(Player.Program.Send("friend_manager", "cb_pushGreeting"));
			Assert.True(Player.Program.Type("TextFieldWindow", "よろしく"));
			GameRun.WaitFor(() => Shows("friend_manager/main_text \"挨拶しました！\""), 20);
			Assert.True(Player.Program.Send("friend_manager", "cb_pushFavorite"));
			GameRun.WaitFor(() => Shows("friend_manager/main_text \"お気に入りのプレイヤーに出会った！\"") && Shows("favorite_button [button off]"), 20);
		}
	}
}
