/*
 * Exercises scene managers after login: footer navigation to a screen filled from its prefetched
 * list, the popup No and Yes callbacks of a remove action, and the back buttons walking the
 * screens in reverse. Helpers locate a list item's object path in the printed display and send a
 * method to it, as a button would. A refused send becomes a failed assertion whose message carries
 * the player's console output and the display.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ManagerTests
	{
		// what a scene's button would send; the Player's complaint is the failure message
		static void Send(string obj, string method)
		{
			// Console output is captured only around the send, and the finally restores the
			// previous writer even when the assertion throws.
			var said = new System.IO.StringWriter();
			var old = System.Console.Out;
			System.Console.SetOut(said);
			// The display text is appended only when the send was refused, so the message stays
			// short otherwise.
			try { bool sent = Player.Program.Send(obj, method); Assert.True(sent, said.ToString() + (sent ? "" : GameRun.Shown())); }
			finally { System.Console.SetOut(old); }
		}

		// the list item that shows this user (its path as the show command prints it)
		static string ItemOf(string userName)
		{
			// The first display line ending in the user's name field is taken. Cutting at the last
			// "/txt_user_name" leaves the parent path, e.g. "List/item#2/txt_user_name \"x\""
			// gives "List/item#2".
			string line = System.Array.Find(GameRun.Shown().Split('\n'), l => l.EndsWith("/txt_user_name \"" + userName + "\""));
			Assert.NotNull(line);
			return line.Substring(0, line.LastIndexOf("/txt_user_name"));
		}

		/// <summary>
		/// Splitting yields one piece more than there are matches, so three matches give four
		/// pieces and a count of 3; an empty text gives one piece and a count of 0.
		/// </summary>
		static int Count(string text, string part) { return text.Split(part).Length - 1; }

		[Fact]
		public void FooterOpensTheScreenWithItsPrefetchedData()
		{
			GameRun.LoginToMyPage();
			Assert.True(GameRun.Tap("Footer_Favorite"));
			GameRun.WaitFor(() => Host.LoadedScene == "Favorite", 20);
			GameRun.Wait(1);
			Assert.NotNull(NetworkManager.instance.getNwFavoritesList().getData());
			string shown = GameRun.Shown();
			Assert.Contains("txt_user_name \"アレン\"", shown);
			Assert.Contains("txt_title \"" + TextManager.getText("favorite_title") + "\"", shown);
		}

		[Fact]
		public void PopupNoAndYesRunTheScreensCallbacks()
		{
			GameRun.LoginToMyPage();
			Assert.True(GameRun.Tap("Footer_Favorite"));
			GameRun.WaitFor(() => Host.LoadedScene == "Favorite", 20);
			GameRun.Wait(1);
			// Three names is the baseline that both branches below compare against.
			Assert.Equal(3, Count(GameRun.Shown(), "txt_user_name \""));

			// No: only closes
			Send(ItemOf("アレン"), "touchRemove");
			Assert.Contains("PopupText \"" + string.Format(TextManager.getText("favorite_remove_user"), "アレン") + "\"", GameRun.Shown());
			Assert.True(GameRun.Tap("PopupNo"));
			GameRun.Wait(1);
			Assert.DoesNotContain("PopupText", GameRun.Shown());
			Assert.Equal(3, Count(GameRun.Shown(), "txt_user_name \""));

			// Yes: the delete command, then its result popup
			Send(ItemOf("アレン"), "touchRemove");
			Assert.True(GameRun.Tap("PopupYes"));
			GameRun.WaitFor(() => GameRun.Shown().Contains(string.Format(TextManager.getText("favorite_remove_result"), "アレン")), 20);
			// Yes removes exactly one entry, so the count drops from 3 to 2 before the result
			// popup is closed.
			Assert.Equal(2, Count(GameRun.Shown(), "txt_user_name \""));
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.Wait(1);
			Assert.DoesNotContain("PopupText", GameRun.Shown());
		}

		[Fact]
		public void BackReturnsToTheScreenBefore()
		{
			GameRun.LoginToMyPage();
			Assert.True(GameRun.Tap("Footer_Present"));
			GameRun.WaitFor(() => Host.LoadedScene == "Present", 20);
			GameRun.Wait(1);
			Assert.True(GameRun.Tap("Footer_Favorite"));
			GameRun.WaitFor(() => Host.LoadedScene == "Favorite", 20);
			GameRun.Wait(1);
			// what the header's back button calls
			Assert.True(Player.Program.Send("FavoriteMain", "backScene"));
			GameRun.WaitFor(() => Host.LoadedScene == "Present", 20);
			GameRun.Wait(1);
			Assert.True(Player.Program.Send("PresentMain", "backPhase"));
			GameRun.WaitFor(() => Host.LoadedScene == "MyPage", 20);
		}
	}
}
