/*
 * Tests selling, bulk selling, sending weapons to storage, taking them back, enhancement and
 * evolution for user1001. Several tests swap a server answer with SetAnswer before an action, so
 * the list fetched afterwards shows the change. Each such test clears the swap with null in
 * finally. Document reads a recorded answer by HTTP method and path from the data folder. Without
 * removes one weapon from such a document and corrects its totalResults.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// 所持品・一括売却・倉庫へ・倉庫・強化・進化
	public class InventoryTests
	{
		// 所持品画面をフッターから開く
		static void OpenInventory()
		{
			GameRun.LoginToMyPage();
			Assert.True(GameRun.Tap("Footer_Inventory"));
			// Waiting for weapon_5003 as well as the scene ensures the weapon list has arrived.
			GameRun.WaitFor(() => Host.LoadedScene == "Inventory" && Host.Find("weapon_5003") != null, 20);
		}

		static bool Shows(string text) { return GameRun.Shown().Contains(text); }

		static string Document(string method, string name)
		{
			// Answers sit as data/<method>/<path>.json under the test output folder, and a path
			// with slashes maps to subfolders.
			return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", method, name + ".json"));
		}

		[Fact]
		public void SellAWeapon()
		{
			OpenInventory();
			Assert.Contains("所持数 7/100", GameRun.Shown());
			Assert.True(GameRun.Tap("weapon_5003/sprite"));
			// The detail for 5003 shows a sale price of 2000, and selecting it sells the weapon.
			GameRun.WaitFor(() => Shows("売却額：2000"));
			Assert.True(GameRun.Tap("detail_window_prefab/btn_select"));
			GameRun.WaitFor(() => Shows("\"ウィンドボウを売却しました。\""));
			Assert.True(GameRun.Tap("PopupOk"));
		}

		[Fact]
		public void SellingAnEquippedWeaponAnswersItsError()
		{
			// 一覧を取った後で、別の端末でデッキに入れられた武器（一覧では外れている）
			GameRun.Server.SetAnswer("GET", "users/@me/weapons", Document("GET", "users/@me/weapons").Replace("\"equippedFlag\":true", "\"equippedFlag\":false"));
			try
			{
				OpenInventory();
				// The rewritten list shows 5001 as unequipped, so it can be opened and selected
				// for sale here.
				Assert.True(GameRun.Tap("weapon_5001/sprite"));
				GameRun.Wait(1);
				Assert.True(GameRun.Tap("detail_window_prefab/btn_select"));
				GameRun.WaitFor(() => Shows("\"装備中の武器は売却できません。\""));
			}
			finally { GameRun.Server.SetAnswer("GET", "users/@me/weapons", null); }
		}

		[Fact]
		public void SellMaterialsByCount()
		{
			OpenInventory();
			Assert.True(GameRun.Tap("InventoryMain/btn_material"));
			// Waits for the material tab's list, including an item held 5 times.
			GameRun.WaitFor(() => Shows("\"12\"") && Shows("material_item_prefab/txt_num \"5\""));
			Assert.True(GameRun.Tap("material_item_prefab#1/sprite"));
			GameRun.WaitFor(() => Shows("\"古びた歯車\""));
			// 所持数（5）より多くは売れない
			Assert.True(GameRun.Tap("material_detail_window_prefab/btn_sell"));
			GameRun.Wait(0.5f);
			Assert.True(Player.Program.Type("TextFieldWindow", "6"));
			GameRun.WaitFor(() => Shows("PopupText \"" + TextManager.getText("sell_item_warning_over") + "\""));
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.Wait(0.5f);
			// After the over-limit warning for 6, the still-open text window takes 2, which sells.
			Assert.True(Player.Program.Type("TextFieldWindow", "2"));
			GameRun.WaitFor(() => Shows("\"古びた歯車を売却しました。\""));
			Assert.True(GameRun.Tap("PopupOk"));
		}

		[Fact]
		public void UseASupply()
		{
			OpenInventory();
			Assert.True(GameRun.Tap("InventoryMain/btn_item"));
			GameRun.WaitFor(() => Shows("\"スタミナ回復薬\""));
			Assert.True(GameRun.Tap("Mover/supply_item_prefab/use_button"));
			// The confirmation names the current held count, 3.
			GameRun.WaitFor(() => Shows("スタミナ回復薬を使用しますか？（所持数 3）"));
			Assert.True(GameRun.Tap("PopupYes"));
			GameRun.WaitFor(() => Shows("\"スタミナ回復薬を使用しました。\""));
			Assert.True(GameRun.Tap("PopupOk"));
		}

		// 武器一覧の文書から、その武器を除いたもの（売却・預け・取り出しの後にサーバーが返す一覧）
		static string Without(string method, string name, long id)
		{
			// Parses the document as a JSON node tree and removes the first entry whose id
			// matches; First throws if there is none. totalResults then becomes the new count, so
			// n entries become n - 1.
			var doc = System.Text.Json.Nodes.JsonNode.Parse(Document(method, name));
			var entry = doc["entry"].AsArray();
			entry.Remove(entry.First(e => (long)e["id"] == id));
			doc["totalResults"] = entry.Count;
			return doc.ToJsonString();
		}

		[Fact]
		public void BulkSell()
		{
			OpenInventory();
			Assert.True(Player.Program.Send("inventory_ctrl", "pushPackageSell"));
			GameRun.WaitFor(() => Host.LoadedScene == "PackageSell" && Host.Find("weapon_5007") != null, 20);
			Assert.Null(Host.Find("weapon_5001"));	// 装備中は出ない
			Assert.True(GameRun.Tap("weapon_5003/sprite"));
			Assert.True(GameRun.Tap("weapon_5007/sprite"));
			// Two of a possible 10 are selected, worth 2200 together.
			GameRun.WaitFor(() => Shows("\"2/10\"") && Shows("\"2200\""));
			// The list without 5003 is set before confirming, so the list fetched after the sale
			// lacks it, while 5007 remains in this answer.
			GameRun.Server.SetAnswer("GET", "users/@me/weapons", Without("GET", "users/@me/weapons", 5003));
			try
			{
				Assert.True(GameRun.Tap("select_ctrl_prefab/btn_fix"));
				// Gold of 12000 plus the 2200 sale gives 14200, and the selection resets to 0.
				GameRun.WaitFor(() => Host.Find("weapon_5003") == null && Shows("\"0/10\"") && Shows("\"14200\""));
			}
			finally { GameRun.Server.SetAnswer("GET", "users/@me/weapons", null); }
		}

		[Fact]
		public void SendToStorage()
		{
			OpenInventory();
			Assert.True(Player.Program.Send("inventory_ctrl", "pushPackageSend"));
			// 倉庫の枠 150 に 3 本：預けられるのは 147 本
			GameRun.WaitFor(() => Host.LoadedScene == "PackageSend" && Host.Find("weapon_5006") != null && Shows("select_ctrl_prefab/money_title \"選択数 147\""), 20);
			Assert.True(GameRun.Tap("weapon_5006/sprite"));
			GameRun.WaitFor(() => Shows("\"1/10\""));
			// Only 5006 is removed from the list fetched after sending.
			GameRun.Server.SetAnswer("GET", "users/@me/weapons", Without("GET", "users/@me/weapons", 5006));
			try
			{
				Assert.True(GameRun.Tap("select_ctrl_prefab/btn_fix"));
				GameRun.WaitFor(() => Host.Find("weapon_5006") == null && Shows("\"0/10\""));
			}
			finally { GameRun.Server.SetAnswer("GET", "users/@me/weapons", null); }
		}

		[Fact]
		public void TakeFromStorage()
		{
			// 倉庫の枠は 150（2ページ）
			try
			{
				GameRun.LoginToMyPage();
				Assert.True(GameRun.Tap("Footer_Storage"));
				GameRun.WaitFor(() => Host.LoadedScene == "Storage" && Host.Find("weapon_5101") != null, 20);
				// Three weapons are stored in 150 slots over 2 pages.
				Assert.Contains("\"3/150\"", GameRun.Shown());
				Assert.Contains("\"1/2\"", GameRun.Shown());
				Assert.True(GameRun.Tap("storage_ctrl/right_btn"));
				GameRun.WaitFor(() => Shows("\"2/2\""));
				Assert.True(GameRun.Tap("storage_ctrl/left_btn"));
				GameRun.WaitFor(() => Shows("\"1/2\""));
				Assert.True(GameRun.Tap("storage_ctrl/btn_txt"));	// ページ番号から選ぶ
				GameRun.Wait(0.5f);
				// The page-number button opens a dropdown, and DropItem_1 leads to page 2/2.
				Assert.True(GameRun.Tap("DropItem_1"));
				GameRun.WaitFor(() => Shows("\"2/2\""));

				Assert.True(GameRun.Tap("weapon_5101/sprite"));
				GameRun.WaitFor(() => Shows("\"倉庫から戻す\""));
				// 5101 is on page 2. With this answer set, returning it drops the count to 2/150.
				GameRun.Server.SetAnswer("GET", "users/@me/stocks/weapons", Without("GET", "users/@me/stocks/weapons", 5101));
				Assert.True(GameRun.Tap("detail_window_prefab/btn_select"));
				GameRun.WaitFor(() => Host.Find("weapon_5101") == null && Shows("\"2/150\""));
			}
			finally { GameRun.Server.SetAnswer("GET", "users/@me/stocks/weapons", null); }
		}

		[Fact]
		public void Enhance()
		{
			GameRun.LoginToMyPage();
			Assert.True(Player.Program.Send("MyPageManager", "cb_pushEnhance"));
			GameRun.WaitFor(() => Host.LoadedScene == "CompositionEnhancement", 20);
			GameRun.Wait(2);
			// ベースを選ぶ
			Assert.True(Player.Program.Send("CompositionEnhancementManager", "pushBaseSelect"));
			GameRun.WaitFor(() => Host.Find("weapon_5003") != null);
			Assert.True(GameRun.Tap("weapon_5003/sprite"));
			// Picking 5003 as the base shows level 5 of 50.
			GameRun.WaitFor(() => Shows("\"レベル：5/50\""));
			// 素材を選ぶ：装備中とベースは出ない
			Assert.True(GameRun.Tap("card_0"));
			GameRun.WaitFor(() => Host.Find("weapon_5001") == null && Host.Find("weapon_5003") == null && Host.Find("weapon_5007") != null);
			Assert.True(GameRun.Tap("weapon_5007/sprite"));
			Assert.True(GameRun.Tap("select_ctrl_prefab/btn_fix"));
			// The one chosen material costs 200 gold.
			GameRun.WaitFor(() => Shows("need_money_text \"200\""));
			// 強化して、演出の終わりに画面を押す
			Assert.True(GameRun.Tap("CompositionEnhancementManager/button_start"));
			GameRun.WaitFor(() => Shows("after_lv_txt"), 20);
			Player.Program.Touch();
			// Touching once after_lv_txt appears ends the effect. The level then reads 8/50 and
			// the needed gold 0.
			GameRun.WaitFor(() => Shows("\"レベル：8/50\"") && Shows("need_money_text \"0\""), 20);
		}

		[Fact]
		public void Evolve()
		{
			GameRun.LoginToMyPage();
			Assert.True(Player.Program.Send("MyPageManager", "cb_pushEvolution"));
			GameRun.WaitFor(() => Host.LoadedScene == "CompositionEvolution" && Host.Find("weapon_5003") != null, 20);
			Assert.Null(Host.Find("weapon_5006"));	// 進化できない武器は出ない
			// 武器を選ぶと進化先・素材・必要ゴールド
			Assert.True(GameRun.Tap("weapon_5003/sprite"));
			// Selecting 5003 shows the evolved level of 1/60, the required material and 3000 gold.
			GameRun.WaitFor(() => Shows("\"レベル：1/60\"") && Shows("name_text \"ドラゴンのうろこ\"") && Shows("need_money_text \"3000\""));
			// 進化して、演出の終わりに画面を押す
			Assert.True(GameRun.Tap("CompositonEvolutionManager/start_button"));
			// Either the level text or the result window's own line marks the end of the effect.
			// Newlines on both sides of the window's line make only that exact path match.
			GameRun.WaitFor(() => Shows("after_lv_txt") || Shows("\nweapon_result_window_prefab\n"), 20);
			Player.Program.Touch();
			GameRun.WaitFor(() => Shows("\nweapon_result_window_prefab/status_board/txt_level \"レベル：1/60\""), 20);
			Assert.True(Player.Program.Send("weapon_result_window_prefab", "pushClose"));
			// A leading newline restricts the match to lines starting with the window's path, so
			// the window and all its children must be gone.
			GameRun.WaitFor(() => !Shows("\nweapon_result_window_prefab"), 20);
			// フッターが使える
			Assert.True(GameRun.Tap("Footer_MyPage"));
			GameRun.WaitFor(() => Host.LoadedScene == "MyPage", 20);
		}
	}
}
