/*
 * Covers the network layer: token refresh after the test server expires tokens, the connect-failed
 * popup when the server address points at a closed port, and a table of how a command's parse maps
 * header, body and status code to a ParseError. The first two run the whole game through GameRun.
 * The last builds command components on a bare GameObject after Host.Reset, without a game run.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class NetworkTests
	{
		// Title touch until the Notice page's web view is open
		static void LoginToNotice()
		{
			GameRun.Boot("user_name=user1001", "password=pass1001", "user_id=1001", "tutorial_id=-1");
			GameRun.Wait(3);
			Assert.True(GameRun.Tap("LoginManager/touch_screen_obj"));
			GameRun.WaitFor(() => WebViewManager.instance.is_active, 20);
		}

		[Fact]
		public void ExpiredTokenIsRefreshedAndTheCommandRetried()
		{
			GameRun.LoginToMyPage();
			string access = NwConfig.access_token, refresh = NwConfig.refresh_token;
			// After expiry the next command is answered as expired, so the favourites only load if
			// the client refreshes and retries it.
			GameRun.Server.ExpireTokens();

			Assert.True(GameRun.Tap("Footer_Favorite"));
			GameRun.WaitFor(() => Host.LoadedScene == "Favorite", 20);
			GameRun.Wait(1);
			Assert.Contains("txt_user_name \"アレン\"", GameRun.Shown());
			// a new access token from the refresh token (a password login would change the refresh token too)
			Assert.NotEqual(access, NwConfig.access_token);
			Assert.Equal(refresh, NwConfig.refresh_token);
		}

		[Fact]
		public void ServerDownShowsConnectFailedAndOkRetries()
		{
			LoginToNotice();
			string server = Environment.GetEnvironmentVariable(NwConfig.SERVER_SETTING_NAME);
			// Port 0 lets the system pick a free loopback port. Stopping the listener right away
			// leaves that port with nothing listening, so connecting to it fails.
			var closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			// The display prints real newlines as a backslash and n, so the expected popup text
			// gets the same replacement.
			string failed = "PopupText \"" + TextManager.getText("assert_error_connect_failed").Replace("\n", "\\n") + "\"";
			try
			{
				// Pointing the server setting at the closed port makes the Notice page's next
				// command fail to connect.
				Environment.SetEnvironmentVariable(NwConfig.SERVER_SETTING_NAME, "127.0.0.1:" + port);
				Assert.True(Player.Program.Send("WebViewManager", "pageEvent", "{\"type\":\"load\"}"));
				GameRun.WaitFor(() => GameRun.Shown().Contains(failed), 30);
				Assert.Equal("Notice", Host.LoadedScene);
			}
			finally
			{
				// Restoring in finally puts the original address back even when a wait fails, so
				// the retry after OK reaches the test server again.
				Environment.SetEnvironmentVariable(NwConfig.SERVER_SETTING_NAME, server);
			}
			// OK runs the failure callback: the Notice screen starts the move to MyPage again
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.WaitFor(() => Host.LoadedScene == "MyPage", 20);
			GameRun.Wait(1);
			Assert.DoesNotContain("PopupText", GameRun.Shown());
			Assert.Contains("txt_gold \"12000\"", GameRun.Shown());
		}

		[Fact]
		public void ParseMapsTheServersAnswers()
		{
			Host.Reset();
			var obj = new GameObject("NetworkManager");
			var bonus = obj.AddComponent<NwLoginBonusReceive>();
			var refresh = obj.AddComponent<NwOAuthRefresh>();
			string ok = System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "data", "POST", "users", "@me", "login_bonuses", "receive.json"));

			// A 401 is told apart by the Bearer header's error value: expired_token maps to
			// OAUTH_EXPIRED and invalid_token to OAUTH_INVALID_TOKEN.
			Assert.Equal(NwCmdBase.ParseError.OAUTH_EXPIRED, bonus.parse("Bearer error=\"expired_token\", error_description=\"The access token expired\"", "{\"error\":\"expired_token\"}", 401));
			Assert.Equal(NwCmdBase.ParseError.OAUTH_INVALID_TOKEN, bonus.parse("Bearer error=\"invalid_token\"", "{\"error\":\"invalid_token\"}", 401));
			// Without a JSON error body the status decides: 503 is maintenance, 500 a server
			// error, and a 200 whose body isn't JSON a parse error.
			Assert.Equal(NwCmdBase.ParseError.MAINTENANCE, bonus.parse(null, "", 503));
			Assert.Equal(NwCmdBase.ParseError.SERVER_ERROR, bonus.parse(null, "<html>", 500));
			Assert.Equal(NwCmdBase.ParseError.PARSE_ERROR, bonus.parse(null, "<html>", 200));
			// On a 400 the body's error string picks the kind. An object with no error field falls
			// back to INVALID_REQUEST.
			Assert.Equal(NwCmdBase.ParseError.MAINTENANCE, bonus.parse(null, "{\"error\":\"maintenance\"}", 400));
			Assert.Equal(NwCmdBase.ParseError.UNSUPPORTED_APP_VERSION, bonus.parse(null, "{\"error\":\"unsupported_app_version\"}", 400));
			Assert.Equal(NwCmdBase.ParseError.UNSUPPORTED_CONFIG_VERSION, bonus.parse(null, "{\"error\":\"unsupported_config_version\"}", 400));
			Assert.Equal(NwCmdBase.ParseError.SERVER_ERROR, bonus.parse(null, "{\"error\":\"server_error\"}", 400));
			Assert.Equal(NwCmdBase.ParseError.INVALID_REQUEST, bonus.parse(null, "{}", 400));
			// the command's own errors are its checkError's
			Assert.Equal(NwCmdBase.ParseError.INCONSISTENT, bonus.parse(null, "{\"error\":\"already_received\"}", 400));
			Assert.Equal(NwLoginBonusReceive.ErrorType.ALREADY_RECEIVED, bonus.getError());
			// The refresh command has its own mapping, turning invalid_grant into
			// OAUTH_REFRESH_FAILED.
			Assert.Equal(NwCmdBase.ParseError.OAUTH_REFRESH_FAILED, refresh.parse(null, "{\"error\":\"invalid_grant\"}", 400));
			// a good answer becomes the command's data
			Assert.Equal(NwCmdBase.ParseError.NO_ERROR, bonus.parse(string.Empty, ok, 200));
			Assert.Equal("ログインボーナス", bonus.getData().main_data.name);
			Assert.False(bonus.isInit());
		}
	}
}
