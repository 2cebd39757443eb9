/*
 * Logs in to MyPage, opens and closes the chat from its button, then moves to the Guild scene.
 * There it checks that each of four GuildTop messages opens the chat showing a group name.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// マイページとギルドのチャット（チャットの画面は開いた物の名前を出す）
	public class ChatTests
	{
		[Fact]
		public void ChatButtonsOpenTheChatNamingWhatTheyOpened()
		{
			GameRun.LoginToMyPage();
			Assert.True(Player.Program.Send("MyPageManager", "cb_pushChat"));
			Assert.Contains("NakamapManager/chat \"groups\"", GameRun.Shown());
			Assert.True(Player.Program.Send("NakamapManager", "closeChat"));
			Assert.DoesNotContain("NakamapManager/chat", GameRun.Shown());

			Assert.True(GameRun.Tap("Footer_Guild"));
			GameRun.WaitFor(() => Host.LoadedScene == "Guild" && GameRun.Shown().Contains("txt_guild_name \"蒼の騎士団\""), 20);
			// Each pair is a GuildTop message and the quoted name the chat screen must then show.
			// The chat is not closed between pairs, so each send has to replace the name shown by
			// the one before.
			foreach (var (button, name) in new[] { ("cb_chat", "grp301"), ("cb_situation", "notice"), ("cb_member_collect", "recruit_member"), ("cb_guild_collect", "recruit_guild") })
			{
				Assert.True(Player.Program.Send("GuildTop", button));
				Assert.Contains("NakamapManager/chat \"" + name + "\"", GameRun.Shown());
			}
		}
	}
}
