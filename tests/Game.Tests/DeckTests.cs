/*
 * Drives the Deck scene through taps and sent messages. The tests cover editing, the cost limit,
 * creating a deck with the recommend request, main and defense assignment, and deletion. Every
 * test starts from Open, which logs in as user1001 and waits for the first deck's cost of 32/60 in
 * the list. Tap and Send assert success and then wait two seconds so the server reply can land.
 * Equip chains a slot tap, a weapon pick and the set button, then waits for the edit title to come
 * back. Ok waits for a popup text and dismisses it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DeckTests
	{
		static void Open()
		{
			GameRun.LoginToMyPage();
			Assert.True(GameRun.Tap("Footer_Deck"));
			GameRun.WaitFor(() => Host.LoadedScene == "Deck", 20);
			WaitShown("DeckList/txt_cost \"32/60\"");
		}

		static void WaitShown(string text, float seconds = 10) { GameRun.WaitFor(() => GameRun.Shown().Contains(text), seconds); }

		static void Send(string obj, string method) { Assert.True(Player.Program.Send(obj, method)); GameRun.Wait(2); }

		// 空き枠 card を押して武器一覧から weapon を装備する
		static void Equip(string card, long weapon)
		{
			Tap(card);
			WaitShown("weapon_" + weapon);
			Tap("weapon_" + weapon + "/sprite");
			Tap("deck_detail_window_prefab/deck_set_button");
			WaitShown("txt_title \"デッキ編集\"");
		}

		static void Tap(string obj) { Assert.True(GameRun.Tap(obj)); GameRun.Wait(2); }

		static void Ok(string text)
		{
			WaitShown("PopupText \"" + text + "\"");
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.Wait(2);
		}

		[Fact]
		public void DeckEditEquipsAndSaves()
		{
			Open();
			Send("DeckList", "editDeck");
			// The edit screen wraps both cost numbers in colour tags, while the list screen shows
			// them bare as at 43.
			WaitShown("txt_cost \"[#322828]32[#322828]/60\"");
			// 装備中の武器を入れ替えると元の武器は外れる
			Equip("card_0", 5007);
			WaitShown("txt_cost \"[#322828]32[#322828]/60\"");
			Equip("card_9", 5003);
			// Putting 5003 into the empty slot card_9 raises the total from 32 to 43.
			WaitShown("txt_cost \"[#322828]43[#322828]/60\"");
			Tap("DeckEdit/save_button");
			Ok("デッキを変更しました。");
			WaitShown("txt_title \"デッキ一覧\"");
		}

		[Fact]
		public void DeckCostOverIsNotSaved()
		{
			Open();
			Send("DeckList", "editDeck");
			Equip("card_9", 5003);
			Equip("card_8", 5006);
			Equip("card_7", 5007);
			// Three added weapons bring the total to 63 against a limit of 60. The current value's
			// tag then turns red while the limit keeps the normal colour, and saving is refused
			// with the edit title still shown.
			WaitShown("txt_cost \"[#FF0000]63[#322828]/60\"");
			Tap("DeckEdit/save_button");
			Ok("コストが上限を超えています。");
			Assert.Contains("txt_title \"デッキ編集\"", GameRun.Shown());
		}

		[Fact]
		public void DeckCreateWithRecommendAndSave()
		{
			Open();
			Tap("DeckList/btn_create");
			WaitShown("txt_cost \"[#322828]0[#322828]/60\"");
			Tap("DeckEdit/save_button");
			Ok("武器が装備されていません。");
			Send("DeckEdit", "requestDeckRecommend");
			WaitShown("txt_cost \"[#322828]32[#322828]/60\"");
			Tap("DeckEdit/save_button");
			Ok("デッキを作成しました。");
			WaitShown("txt_title \"デッキ一覧\"");
		}

		[Fact]
		public void DeckSetMainAndDefense()
		{
			Open();
			// 指で二つ目のデッキへ送る
			Assert.True(Player.Program.Slide("DeckList/scroll_list", 0.5f));
			// A slide of half the list lands on the second deck, whose cost reads 24/60.
			WaitShown("DeckList/txt_cost \"24/60\"");
			Tap("DeckList/btn_set_main");
			Ok("メインデッキに設定しました。");
			Tap("DeckList/btn_set_defense");
			Ok("防衛デッキに設定しました。");
			Assert.Equal("Deck", Host.LoadedScene);
		}

		[Fact]
		public void ThirdDeckDeletedWithItsButton()
		{
			Open();
			// On the first deck the delete button is listed as disabled.
			Assert.Contains("DeckList/btn_delete [button off]", GameRun.Shown());
			// メインでも防衛でもない三つ目のデッキへ指で送ると削除ボタンが押せる
			Assert.True(Player.Program.Slide("DeckList/scroll_list", 1));
			WaitShown("DeckList/txt_cost \"7/60\"");
			Assert.True(GameRun.Tap("DeckList/btn_delete"));
			Ok("デッキを削除しました。");
		}
	}
}
