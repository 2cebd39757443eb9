/*
 * Runs the PvP screens reached from MyPage's footer: the opponent list with its cost stars, a
 * battle replayed to the result screen, and the two paths when battle cost runs out. Navigation
 * helpers wait for a scene name together with printed text. RaidTests' Active and
 * PlayBattleToResult are reused for active-object checks and battle playback. A test that replaces
 * a server answer clears the override in finally, even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PvPTests
	{
		static void ToPvPList()
		{
			GameRun.LoginToMyPage();
			Assert.True(GameRun.Tap("Footer_PvPList"));
			// Waiting for an item's name field, not only the scene, makes sure the list is filled
			// before items are addressed.
			GameRun.WaitFor(() => Host.LoadedScene == "PvPList" && GameRun.Shown().Contains("list_item_prefab/txt_name"), 20);
		}

		// 一覧の k 番目の項目の「バトル」から対戦トップへ
		static void ToPvPTop(int k, string name)
		{
			ToPvPList();
			Assert.True(Player.Program.Send("list_item_prefab#" + k, "pushBattle"));
			// The opponent's name in the top screen confirms the chosen item was the one opened.
			GameRun.WaitFor(() => Host.LoadedScene == "PvPTop" && GameRun.Shown().Contains("PvPTopManager/enemy_name_text \"" + name + "\""), 20);
		}

		[Fact]
		public void PvPListShowsOpponentsAndBattleCost()
		{
			ToPvPList();
			string shown = GameRun.Shown();
			Assert.Contains("txt_name \"アレン\"", shown);
			Assert.Contains("txt_name \"ミナ\"", shown);
			Assert.Contains("txt_name \"ゴウ\"", shown);
			Assert.True(RaidTests.Active("PvPListManager/cost_star3"));
			Assert.False(RaidTests.Active("PvPListManager/cost_star4"));
			// 項目の絵からその相手のステータスへ、そこからミナの対戦トップ
			Assert.True(GameRun.Tap("list_item_prefab#2/sprite"));
			GameRun.WaitFor(() => Host.LoadedScene == "Status" && GameRun.Shown().Contains("StatusInfo/txt_user_name \"ミナ\""), 20);
			Assert.True(GameRun.Tap("StatusInfo/btn_battle"));
			GameRun.WaitFor(() => Host.LoadedScene == "PvPTop" && GameRun.Shown().Contains("PvPTopManager/enemy_name_text \"ミナ\""), 20);
			Assert.Contains("PvPTopManager/enemy_level_text \"Lv10\"", GameRun.Shown());
		}

		[Fact]
		public void PvPBattleToResultWithRankUp()
		{
			ToPvPTop(1, "アレン");
			Assert.True(GameRun.Tap("PvPTopManager/btn_start"));
			GameRun.WaitFor(() => Host.LoadedScenes.Contains("PvPVS"), 20);
			// PlayBattleToResult returns the display from the battle's end, so the enemy's 0 of
			// 1200 HP is read there before the result scene replaces it.
			Assert.Contains("ui_manager/enemy_hp_text \"0/1200\"", RaidTests.PlayBattleToResult("PvPResult"));

			// 経験値・勝敗の後にレベルアップとランクアップの演出を終えて確定ボタン
			GameRun.WaitFor(() => RaidTests.Active("PvPResultManager/touch_screen"), 30);
			// The trailing newline makes the match end right after "[button]", so the fix button
			// printed with any further state fails it.
			Assert.Contains("PvPResultManager/btn_fix [button]\n", GameRun.Shown());
			// By the time the touch screen is active, the rank-up and level-up animation objects
			// must already be inactive.
			Assert.False(RaidTests.Active("PvPResultManager/rank_up_anim"));
			string shown = GameRun.Shown();
			Assert.Contains("exp_value \"60\"", shown);
			Assert.Contains("pvp_exp_value \"25\"", shown);
			Assert.Contains("win_value \"9\"", shown);
			Assert.Contains("lose_value \"3\"", shown);
			Assert.False(RaidTests.Active("PvPResultManager/level_up_anim"));

			Assert.True(GameRun.Tap("PvPResultManager/btn_fix"));
			GameRun.WaitFor(() => Host.LoadedScene == "PvPList", 20);
		}

		[Fact]
		public void BattleCostRecoveryWithSupply()
		{
			// The stored answer's pvpBattleCost of 3 is rewritten to 0 so the top screen opens
			// with no cost left. The rewrite only happens if the file holds that exact text.
			string doc = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data/GET/users/_/pvp/battle/_.json")).Replace("\"pvpBattleCost\":3", "\"pvpBattleCost\":0");
			GameRun.Server.SetAnswer("GET", "users/_/pvp/battle/_", doc);
			try
			{
				ToPvPTop(1, "アレン");
				// With no cost, the recovery button shows and icon_left doesn't. After an item is
				// used, icon_right shows and the recovery button hides.
				Assert.True(RaidTests.Active("PvPTopManager/recovery_button"));
				Assert.False(RaidTests.Active("PvPTopManager/icon_left"));

				// コストがないので回復アイテムの窓
				Assert.True(GameRun.Tap("PvPTopManager/btn_start"));
				GameRun.WaitFor(() => GameRun.Shown().Contains("recovery_manager/title_text \"回復アイテムを使用\""), 10);
				Assert.True(GameRun.Tap("recovery_manager/positiveButtonCollider"));
				GameRun.WaitFor(() => !RaidTests.Active("PvPTopManager/recovery_manager"), 20);
				Assert.True(RaidTests.Active("PvPTopManager/icon_right"));
				Assert.False(RaidTests.Active("PvPTopManager/recovery_button"));
			}
			finally { GameRun.Server.SetAnswer("GET", "users/_/pvp/battle/_", null); }
		}

		[Fact]
		public void NoBattleCostShowsPopupThenRecovery()
		{
			// No answer is replaced here. Starting against the third opponent brings a shortage
			// popup first, and only its OK opens the recovery window.
			ToPvPTop(3, "ゴウ");
			Assert.True(GameRun.Tap("PvPTopManager/btn_start"));
			GameRun.WaitFor(() => GameRun.Shown().Contains("バトルコストが足りません。"), 20);
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.WaitFor(() => RaidTests.Active("PvPTopManager/recovery_manager"), 10);
			// The recovery window opens on top of PvPTop without a scene change.
			Assert.Equal("PvPTop", Host.LoadedScene);
		}
	}
}
