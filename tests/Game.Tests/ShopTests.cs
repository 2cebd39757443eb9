/*
 * Drives the shop, coin-purchase, gacha and present screens end to end through GameRun and
 * Player.Program. It then checks the shown screen text, the loaded scene and a few static game
 * fields. Each test logs in to My Page first, then reaches its screen by footer tap or by a sent
 * message. GameRun.Shown() returns a text dump of path plus quoted text, so every screen check is
 * a substring match.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// ショップ・コイン購入・ガチャ・プレゼント
	public class ShopTests
	{
		/// <summary>
		/// Logs in, taps the button named Footer_ plus footer and waits up to 20 seconds for the
		/// scene name; a failed tap fails the test at once instead of as a later timeout.
		/// </summary>
		static void Open(string footer, string scene)
		{
			GameRun.LoginToMyPage();
			Assert.True(GameRun.Tap("Footer_" + footer));
			GameRun.WaitFor(() => Host.LoadedScene == scene, 20);
		}

		static void WaitShown(string text, float seconds = 10) { GameRun.WaitFor(() => GameRun.Shown().Contains(text), seconds); }

		/// <summary>
		/// Calls a method on a named object through Player.Program.Send and fails if it was not
		/// accepted; the failure message carries the whole shown screen, so the state at failure is
		/// visible.
		/// </summary>
		static void Send(string obj, string method, string arg = null) { Assert.True(Player.Program.Send(obj, method, arg), "send " + obj + " " + method + "\n" + GameRun.Shown()); }

		[Fact]
		public void ShopBuysChosenQuantity()
		{
			Open("Shop", "Shop");
			WaitShown("Mover/shop_sp_container_prefab/txt_name \"伝説の武器セット\"");
			// The player starts with 300 coins, the baseline the purchase below deducts from.
			Assert.Contains("txt_have_jc \"300\"", GameRun.Shown());

			Assert.True(GameRun.Tap("ShopMain/btn_item"));
			WaitShown("Mover/shop_container_prefab/txt_name \"スタミナ回復薬\"");
			// Opens the quantity dropdown; DropItem_1 is the entry expected to set the count to 2.
			Send("Mover/shop_container_prefab", "touchSelectNum");
			Assert.True(GameRun.Tap("DropItem_1"));
			Assert.Contains("txt_buy_count \"2\"", GameRun.Shown());

			Assert.True(GameRun.Tap("Mover/shop_container_prefab/btn_buy"));
			GameRun.Wait(1);
			WaitShown("2個　100コイン");
			Assert.True(GameRun.Tap("detail_window_prefab/btn_buy"));
			WaitShown("2個購入しました。");
			// Two items for 100 coins take the 300 starting coins down to 200.
			Assert.Contains("detail_window_prefab/txt_have_value \"200\"", GameRun.Shown());
			Assert.True(GameRun.Tap("detail_window_prefab/btn_ok"));
			GameRun.Wait(1);
			Assert.DoesNotContain("detail_window_prefab", GameRun.Shown());
		}

		[Fact]
		public void ShopShortOfCoinShowsPopup()
		{
			Open("Shop", "Shop");
			WaitShown("Mover/shop_sp_container_prefab/txt_name \"伝説の武器セット\"");
			Assert.True(GameRun.Tap("Mover/shop_sp_container_prefab/btn_buy"));
			GameRun.Wait(1);
			WaitShown("1個　5000コイン");
			Assert.True(GameRun.Tap("detail_window_prefab/btn_buy"));
			WaitShown("PopupText \"コインが足りません。\"");
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.Wait(1);
			Assert.Equal("Shop", Host.LoadedScene);
		}

		[Fact]
		public void CoinPurchaseRefusedByUnpaidStore()
		{
			// The static flag is set before navigating so the coin store refuses the purchase; the
			// balance must then stay at 300 both on screen and in PaymentManager.cur_coin.
			PaymentManager.is_test_paid = false;
			Open("Shop", "Shop");
			Send("ShopMain", "touchCoin");
			GameRun.WaitFor(() => Host.LoadedScene == "Coin", 20);
			WaitShown("コイン500枚");
			Assert.Contains("txt_jc \"300\"", GameRun.Shown());

			Assert.True(GameRun.Tap("Mover/coin_container_prefab"));
			GameRun.Wait(2);
			string shown = GameRun.Shown();
			Assert.Contains("txt_jc \"300\"", shown);
			Assert.DoesNotContain("購入しました", shown);
			Assert.Equal(300, PaymentManager.Instance.cur_coin);
		}

		[Fact]
		public void GachaDrawShowsResults()
		{
			Open("Gacha", "Gacha");
			GameRun.WaitFor(() => WebViewManager.instance.is_active, 10);
			Send("WebViewManager", "pageEvent", "{\"type\":\"gacha_start\",\"gachaId\":1,\"possible\":true}");
			GameRun.WaitFor(() => Host.LoadedScene == "GachaAnim", 20);

			// 演出は画面に触れて進む
			for (int i = 0; i < 40 && !GameRun.Shown().Contains("ガチャ結果"); i++)
			{
				// Touches at most 40 times, half a second apart, for about 20 seconds, and stops
				// as soon as the result text appears; if it never appears, the asserts below fail.
				Player.Program.Touch();
				GameRun.Wait(0.5f);
			}
			string shown = GameRun.Shown();
			Assert.Contains("アイアンランス（R）", shown);
			Assert.Contains("ナイトシールド（R）", shown);
			Assert.Contains("所持ポイント 150　3回 / 100pt", shown);

			// もう一度引く
			Assert.True(GameRun.Tap("result_manager/continue_button"));
			WaitShown("PopupText \"もう一度ガチャを引きますか？\"");
			Assert.True(GameRun.Tap("PopupYes"));
			GameRun.WaitFor(() => !GameRun.Shown().Contains("ガチャ結果"), 10);
			Assert.Equal("GachaAnim", Host.LoadedScene);
		}

		[Fact]
		public void GachaShortOfCoinLeadsToCoinScreen()
		{
			Open("Gacha", "Gacha");
			GameRun.WaitFor(() => WebViewManager.instance.is_active, 10);
			// Gacha 2, even with possible set to true, reports a coin shortage and keeps the Gacha
			// scene; the buy_coin page event then moves to the Coin scene.
			Send("WebViewManager", "pageEvent", "{\"type\":\"gacha_start\",\"gachaId\":2,\"possible\":true}");
			WaitShown("コインが足りません。");
			Assert.Equal("Gacha", Host.LoadedScene);

			Send("WebViewManager", "pageEvent", "{\"type\":\"buy_coin\"}");
			GameRun.WaitFor(() => Host.LoadedScene == "Coin", 20);
			WaitShown("コイン1000枚");
		}

		[Fact]
		public void PresentReceiveOne()
		{
			GameRun.LoginToMyPage();
			Send("MyPageManager", "cb_pushPresent");
			GameRun.WaitFor(() => Host.LoadedScene == "Present", 20);
			WaitShown("Mover/present_container_prefab/txt_name \"剣士の衣装\"");
			// Three presents are listed; receiving one brings the count to 2.
			Assert.Contains("have_value \"3\"", GameRun.Shown());

			Assert.True(GameRun.Tap("present_container_prefab#1/sprite"));
			WaitShown("PopupText \"スタミナ回復薬を受け取りました。\"");
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.Wait(1);
			Assert.Contains("have_value \"2\"", GameRun.Shown());
		}

		[Fact]
		public void PresentReceiveAll()
		{
			GameRun.LoginToMyPage();
			Send("MyPageManager", "cb_pushPresent");
			GameRun.WaitFor(() => Host.LoadedScene == "Present", 20);
			WaitShown("Mover/present_container_prefab/txt_name \"剣士の衣装\"");

			Assert.True(GameRun.Tap("PresentMain/btn_all"));
			WaitShown("PopupText \"3件のプレゼントを受け取りました。\"");
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.Wait(1);
		}

		[Fact]
		public void PresentOverLimitShowsPopup()
		{
			GameRun.LoginToMyPage();
			Send("MyPageManager", "cb_pushPresent");
			GameRun.WaitFor(() => Host.LoadedScene == "Present", 20);
			WaitShown("Mover/present_container_prefab/txt_name \"剣士の衣装\"");

			// 9103（アバター）は所持数の上限
			Assert.True(GameRun.Tap("present_container_prefab#3/sprite"));
			WaitShown("PopupText \"所持数が上限に達しています。\"");
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.Wait(1);
			// A refused receive leaves the count at 3.
			Assert.Contains("have_value \"3\"", GameRun.Shown());
		}
	}
}
