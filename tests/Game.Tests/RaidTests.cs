/*
 * Tests the raid screens. They cover the paged raid list with bulk reward receipt, attacks from
 * the raid top replayed as battle scripts to the result, and the last attack. They also cover
 * history, greetings, the reward of a destroyed raid, refusals from the server, and BP recovery.
 * Active and PlayBattleToResult are internal so the PvP and quest tests can reuse them. Navigation
 * waits on the scene plus a printed name. Tests that replace a server answer clear it in finally
 * so later tests see the stored answer.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RaidTests
	{
		/// <summary>
		/// The path matches on a "/" boundary because "/" is prepended to both sides. For example,
		/// "touch_screen" matches "Raid/RaidBattleManager/touch_screen" but not
		/// "Raid/x_touch_screen". Any one active object with that path suffix is enough.
		/// </summary>
		internal static bool Active(string path) { return Host.AllActiveObjects().Any(g => ("/" + Host.PathOf(g)).EndsWith("/" + path)); }

		static void ToRaidList()
		{
			GameRun.LoginToMyPage();
			Assert.True(GameRun.Tap("Footer_RaidList"));
			GameRun.WaitFor(() => Host.LoadedScene == "RaidList" && GameRun.Shown().Contains("list_item_prefab/monster_name_text"), 20);
		}

		// 一覧の k 番目の項目の「次へ」ボタンからレイドトップへ
		static void ToRaidTop(int k, string enemyName)
		{
			ToRaidList();
			// The k-th item's next button opens the raid top, and the enemy name check ties the
			// screen to the chosen item.
			Assert.True(GameRun.Tap("list_item_prefab#" + k + "/next_button"));
			GameRun.WaitFor(() => Host.LoadedScene == "RaidTop" && GameRun.Shown().Contains("RaidTopManager/enemy_name_text \"" + enemyName + "\""), 20);
		}

		// 戦闘の台本を最後まで再生し、タッチしてリザルトへ（返すのは戦闘の終わりの画面）
		internal static string PlayBattleToResult(string resultScene)
		{
			// 再生が始まるとタッチ待ちの幕は消え、台本を終えると出る
			GameRun.WaitFor(() => Host.LoadedScenes.Contains("RaidBattle") && !Active("Raid/RaidBattleManager/touch_screen"), 30);
			// The first wait needs the touch screen gone so this second wait can't return at once
			// on one left from before playback. 120 covers a whole script.
			GameRun.WaitFor(() => Active("Raid/RaidBattleManager/touch_screen"), 120);
			GameRun.Wait(0.5f);
			// The display is captured before the touch because the result scene replaces the
			// battle UI, and callers check the final HP on it.
			string end = GameRun.Shown();
			// The touch is sent without a target, ending the battle and starting the move to the
			// result scene.
			Player.Program.Touch();
			GameRun.WaitFor(() => Host.LoadedScenes.Contains(resultScene), 30);
			return end;
		}

		[Fact]
		public void RaidListPagesAndReceivesAll()
		{
			ToRaidList();
			string shown = GameRun.Shown();
			Assert.Contains("炎の魔獣イフリート", shown);
			Assert.Contains("古の石碑", shown);
			// The third raid is absent from the first page and appears only after the list is slid
			// past its end.
			Assert.DoesNotContain("雷鳥サンダーバード", shown);
			// 戦える敵には「戦う」と残り時間
			Assert.Contains("\"戦う\"", shown);
			Assert.Contains("残り60分", shown);

			// 一覧の終わりを越えてめくると次のページ
			Assert.True(Player.Program.Slide("RaidListManager/scroll_list", 2000));
			GameRun.WaitFor(() => GameRun.Shown().Contains("雷鳥サンダーバード"), 20);
			Assert.Contains("大地の竜ファフニール", GameRun.Shown());

			Assert.True(GameRun.Tap("RaidListManager/btn_all_receive"));
			GameRun.WaitFor(() => GameRun.Shown().Contains("2件の報酬を受け取りました。"), 20);
			Assert.Contains("item_name \"ウィンドボウ\"", GameRun.Shown());
			// 閉じると一覧を取り直し、フッターが戻る
			Assert.True(Player.Program.Send("all_receive_result_window_prefab", "closeAnim"));
			GameRun.WaitFor(() => !Active("all_receive_result_window_prefab") && Active("list_item_prefab"), 20);
			// Exactly one line with the first raid's name proves the refetched list replaced the
			// old items instead of adding to them.
			Assert.Single(GameRun.Shown().Split('\n'), l => l.EndsWith("monster_name_text \"炎の魔獣イフリート\""));
			// 報酬の行は窓と一緒に消える
			Assert.DoesNotContain("ウィンドボウ", GameRun.Shown());
			// 見つけたプレイヤーの絵からそのステータスへ
			Assert.True(GameRun.Tap("list_item_prefab#1/player_sprite"));
			GameRun.WaitFor(() => Host.LoadedScene == "Status" && GameRun.Shown().Contains("StatusInfo/txt_user_name \"アレン\""), 20);
		}

		[Fact]
		public void AttackFromRaidTopReplaysBattleToResult()
		{
			ToRaidTop(1, "炎の魔獣イフリート");
			Assert.Contains("enemy_hp_text \"HP 2400/5000\"", GameRun.Shown());

			Assert.True(GameRun.Tap("RaidTopManager/btn_bp1"));
			GameRun.WaitFor(() => Host.LoadedScenes.Contains("RaidBattle"), 20);
			// 敵の番の一撃はプレイヤーの体力から引かれ（台本の 150、90 で残り 960。4 ターン目は敵が先に倒れる）、毒を受けた敵には毒の絵。戦闘中に例外は出ない
			var log = new StringWriter(); var err = Console.Error;
			Console.SetError(log); Host.LogEnabled = true;
			try
			{
				// 1050 is the player's 1200 less the enemy's first hit of 150.
				GameRun.WaitFor(() => GameRun.Shown().Contains("ui_manager/player_hp_text \"1050/1200\""), 60);
				// レベルとダメージは数字の絵で出る（一撃目 420、受けた 150）
				string turn = GameRun.Shown();
				Assert.Contains("ui_manager/player_level_text \"12\"", turn);
				Assert.Contains("ui_manager/enemy_level_text \"20\"", turn);
				Assert.Contains("ui_manager/damage_first \"420\"", turn);
				Assert.Contains("ui_manager/damage_token \"150\"", turn);
				GameRun.WaitFor(() => GameRun.Shown().Contains("ui_manager/player_hp_text \"960/1200\""), 30);
				Assert.True(Active("ui_manager/enemy_bad1"));
			}
			finally { Console.SetError(err); Host.LogEnabled = false; }
			// The check runs after the finally so the error writer is restored even when it fails.
			Assert.DoesNotContain("Exception", log.ToString());
			// 飛ばすボタンで早送り
			Assert.True(GameRun.Tap("RaidBattleManager/skip_button"));
			// Skip sets the global time scale to 3.
			Assert.Equal(3f, Time.timeScale);
			// 状態異常の演出も場面の戦闘管理を使う（二つ目は作られない）
			Assert.DoesNotContain("/raid_battle_manager\n", GameRun.Shown());
			// 勝った台本はボスの体力を使い切る
			string end = PlayBattleToResult("RaidResult");
			Assert.Contains("ui_manager/enemy_hp_text \"0/5000\"", end);
			// The player's HP stays at 960 through the rest of the script.
			Assert.Contains("ui_manager/player_hp_text \"960/1200\"", end);
			// 報酬のジョブ経験値・ギルド経験値・ゴールド・BP は数字の絵で数え上げる
			GameRun.WaitFor(() => GameRun.Shown().Contains("board_point/num_text \"20\""), 20);
			string shown = GameRun.Shown();
			Assert.Contains("board_job/num_text \"30\"", shown);
			Assert.Contains("board_guild/num_text \"10\"", shown);
			Assert.Contains("board_gold/num_text \"500\"", shown);
			Assert.True(Active("Raid/RaidResultManager/button_quest"));

			Assert.True(Player.Program.Send("RaidResultManager", "cb_pushMypage"));
			GameRun.WaitFor(() => Host.LoadedScene == "MyPage", 20);
		}

		[Fact]
		public void LastAttackUsedInBattle()
		{
			ToRaidTop(1, "炎の魔獣イフリート");
			// BP を三つ使う攻撃では、台本の後にラストアタックを使うか聞かれる
			Assert.True(GameRun.Tap("RaidTopManager/btn_bp3"));
			GameRun.WaitFor(() => Active("Raid/RaidBattleManager/last_atk_obj"), 120);
			// ボスは台本を生き延び、ラストアタックで倒れる
			Assert.Contains("ui_manager/enemy_hp_text \"120/5000\"", GameRun.Shown());
			Assert.True(Player.Program.Send("last_atk_obj", "pushUse"));
			GameRun.WaitFor(() => !Active("Raid/RaidBattleManager/last_atk_obj"), 5);
			Assert.Contains("ui_manager/enemy_hp_text \"0/5000\"", PlayBattleToResult("RaidResult"));
		}

		[Fact]
		public void RaidTopShowsHistory()
		{
			ToRaidTop(1, "炎の魔獣イフリート");
			Assert.True(Player.Program.Send("RaidTopManager", "cb_pushHistory"));
			GameRun.WaitFor(() => GameRun.Shown().Contains("アレン"), 20);
		}

		[Fact]
		public void RewardOfDestroyedRaid()
		{
			// The stored status Sealed is rewritten to Destroy with a kill time, so the top screen
			// shows a destroy time and a reward button. If the file lacks that exact text, nothing
			// changes.
			string doc = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data/GET/enemies/8002.json")).Replace("\"status\":\"Sealed\"", "\"status\":\"Destroy\",\"killedTime\":\"2014-07-06 12:30:00\"");
			GameRun.Server.SetAnswer("GET", "enemies/8002", doc);
			try
			{
				ToRaidTop(2, "氷の巨人ヨトゥン");
				Assert.Contains("destroy_time_text \"01:30:00\"", GameRun.Shown());
				Assert.True(GameRun.Tap("RaidTopManager/reward_button"));
				// 入手演出の後に報酬の窓
				GameRun.WaitFor(() => Active("RaidTopManager/reward_window"), 60);
				GameRun.WaitFor(() => GameRun.Shown().Contains("name_text1 \"スライムゼリー×3\""), 10);
				Assert.Contains("name_text2 \"ウィンドボウ\"", GameRun.Shown());
			}
			finally { GameRun.Server.SetAnswer("GET", "enemies/8002", null); }
		}

		[Fact]
		public void RaidTopGreetsEntrants()
		{
			ToRaidTop(1, "炎の魔獣イフリート");
			Assert.True(Player.Program.Send("RaidTopManager", "cb_pushGreeting"));
			GameRun.WaitFor(() => Active("TextFieldWindow"), 10);
			Assert.True(Player.Program.Type("TextFieldWindow", "よろしく"));
			GameRun.WaitFor(() => GameRun.Shown().Contains("挨拶したプレイヤー"), 20);
			Assert.Contains("ミナ", GameRun.Shown());
		}

		[Fact]
		public void AttackOnKilledRaidShowsPopup()
		{
			// 一覧で戦えた敵が、攻撃の前に討伐された
			GameRun.Server.SetAnswer("POST", "enemies/_/battle", "{\"_status\":400,\"error\":\"already_killed\"}");
			try
			{
				// The refusal only covers the battle POST, so the list and top screen still load
				// normally before the attack.
				ToRaidTop(1, "炎の魔獣イフリート");
				Assert.True(GameRun.Tap("RaidTopManager/btn_bp1"));
				GameRun.WaitFor(() => GameRun.Shown().Contains("このレイドボスはすでに討伐されています。"), 20);
				// OK で一覧へ戻る
				Assert.True(GameRun.Tap("PopupOk"));
				// OK on the popup goes back to RaidList.
				GameRun.WaitFor(() => Host.LoadedScene == "RaidList", 20);
			}
			finally { GameRun.Server.SetAnswer("POST", "enemies/_/battle", null); }
		}

		[Fact]
		public void AttackAfterTimeUpShowsPopup()
		{
			GameRun.Server.SetAnswer("POST", "enemies/_/battle", "{\"_status\":400,\"error\":\"time_up\"}");
			try
			{
				ToRaidTop(1, "炎の魔獣イフリート");
				Assert.True(GameRun.Tap("RaidTopManager/btn_bp1"));
				GameRun.WaitFor(() => GameRun.Shown().Contains("制限時間を過ぎました。"), 20);
			}
			finally { GameRun.Server.SetAnswer("POST", "enemies/_/battle", null); }
		}

		[Fact]
		public void BpRecoveryWithSupply()
		{
			// The stored battleCost of 3 is rewritten to 0 so the first attack finds too little BP
			// and opens recovery.
			string doc = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data/GET/enemies/_.json")).Replace("\"battleCost\":3", "\"battleCost\":0");
			GameRun.Server.SetAnswer("GET", "enemies/_", doc);
			try
			{
				ToRaidTop(1, "炎の魔獣イフリート");
				Assert.True(Active("RaidTopManager/btn_recovery1"));

				// BP が足りないので回復アイテムの窓
				Assert.True(GameRun.Tap("RaidTopManager/btn_bp1"));
				GameRun.WaitFor(() => GameRun.Shown().Contains("recovery_manager/title_text \"BP回復\""), 10);
				Assert.True(GameRun.Tap("recovery_manager/positiveButtonCollider"));
				GameRun.WaitFor(() => !Active("RaidTopManager/recovery_manager"), 20);
				// After an item is used, both recovery buttons hide.
				Assert.False(Active("RaidTopManager/btn_recovery1"));
				Assert.False(Active("RaidTopManager/btn_recovery3"));
			}
			finally { GameRun.Server.SetAnswer("GET", "enemies/_", null); }
		}

		[Fact]
		public void AttackWithoutBpOpensRecovery()
		{
			// No answer is replaced here. A three-BP attack on the third raid opens recovery
			// directly, and the scene stays RaidTop.
			ToRaidTop(3, "古の石碑");
			Assert.True(GameRun.Tap("RaidTopManager/btn_bp3"));
			GameRun.WaitFor(() => Active("RaidTopManager/recovery_manager"), 20);
			Assert.Equal("RaidTop", Host.LoadedScene);
		}

		[Fact]
		public void ResultAfterTheLastAttackPlaysTheEvolve()
		{
			ToRaidTop(1, "炎の魔獣イフリート");
			Assert.True(GameRun.Tap("RaidTopManager/btn_bp3"));
			GameRun.WaitFor(() => Active("Raid/RaidBattleManager/last_atk_obj"), 120);
			Assert.True(Player.Program.Send("last_atk_obj", "pushUse"));
			PlayBattleToResult("RaidResult");
			// The quest button is only tapped once it is printed as a button.
			GameRun.WaitFor(() => GameRun.Shown().Contains("Raid/RaidResultManager/button_quest [button]\n"), 20);
			Assert.True(GameRun.Tap("RaidResultManager/button_quest"));
			GameRun.WaitFor(() => Active("evolve_anim_pref/after_sprite"), 20);
			// 進化の演出は幕ごとの時間で進み、速めた時の流れを戻して進化した敵のレイドトップへ
			GameRun.WaitFor(() => Host.LoadedScene == "RaidTop", 30);
			// Time.timeScale is a global value, so it must be back at 1 once the evolved enemy's
			// top screen is loaded.
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
