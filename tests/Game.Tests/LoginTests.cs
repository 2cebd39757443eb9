/*
 * Drives the booted game through the title-screen login with xUnit facts, using taps, waits on the
 * web view and loaded scene, and checks on the printed display text. One fact follows a normal
 * account through the saved configuration, the Notice page and MyPage. The other uses the
 * maintenance account and expects a popup, then the maintenance page.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoginTests
	{
		[Fact]
		public void TitleTouchLogsInAndOpensMyPage()
		{
			GameRun.Boot("user_name=user1001", "password=pass1001", "user_id=1001", "tutorial_id=-1");
			GameRun.Wait(3);
			// Deleting the saved configuration first means the save read back later must have been
			// written by this login.
			LocalSaveManager.delete("NwConfiguration");
			Assert.True(GameRun.Tap("LoginManager/touch_screen_obj"));

			// token -> configuration (saved on the device) -> Notice first
			GameRun.WaitFor(() => WebViewManager.instance.is_active, 20);
			Assert.Equal("Notice", Host.LoadedScene);
			Assert.False(string.IsNullOrEmpty(NwConfig.access_token));
			var saved = JSON.JsonDecode(LocalSaveManager.load("NwConfiguration")) as Hashtable;
			// The saved version has to equal the configure id the client holds, so the save
			// matches the configuration in use.
			Assert.Equal(UserData.configureId, saved["version"].ToString());

			// Notice loaded -> login bonus -> mypage data -> MyPage
			Assert.True(Player.Program.Send("WebViewManager", "pageEvent", "{\"type\":\"load\"}"));
			GameRun.WaitFor(() => Host.LoadedScene == "MyPage", 20);
			// The extra second lets MyPage draw its texts before the display is read.
			GameRun.Wait(1);
			Assert.Equal("ログインボーナス", NetworkManager.instance.getNwLoginBonusReceive().getData().main_data.name);
			string shown = GameRun.Shown();
			Assert.Contains("txt_level \"12\"", shown);
			Assert.Contains("txt_stamina \"30/40\"", shown);
			Assert.Contains("txt_gold \"12000\"", shown);
		}

		[Fact]
		public void MaintenanceAnswerOpensTheMaintenancePage()
		{
			GameRun.Boot("user_name=maintenance", "password=passmaint", "user_id=1001", "tutorial_id=-1");
			GameRun.Wait(3);
			Assert.True(GameRun.Tap("LoginManager/touch_screen_obj"));
			GameRun.WaitFor(() => GameRun.Shown().Contains("PopupText \"ただいまメンテナンス中です。"), 20);
			Assert.True(GameRun.Tap("PopupOk"));
			// The expected page address is built from the client's own server host, so the check
			// holds for whichever server the run points at.
			GameRun.WaitFor(() => Host.LoadedScene == "Maintenance" && GameRun.Shown().Contains("WebViewManager/view \"https://" + NwConfig.server_host + "/maintenance/\""), 20);
		}
	}
}
