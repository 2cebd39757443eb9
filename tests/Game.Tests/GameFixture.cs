using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// The game as the Player runs it, on the server stand-in started once in this process.
	public static class GameRun
	{
		/// <summary>
		/// A single server serves every test in the process. It is started on first use of Server.
		/// </summary>
		static GameServer.Running _server;

		public static GameServer.Running Server
		{
			get
			{
				if (_server == null)
				{
					string cert = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
					Assert.False(string.IsNullOrEmpty(cert), "SSL_CERT_FILE must name the server's certificate (see README)");
					// The port is read back from the running server afterwards rather than
					// assumed.
					_server = GameServer.GameServerHost.Start(0, Path.Combine(AppContext.BaseDirectory, "data"), cert).GetAwaiter().GetResult();
					// GAME_SERVER is set only once the server is up, from its actual host and
					// port.
					Environment.SetEnvironmentVariable("GAME_SERVER", _server.Host + ":" + _server.Port);
				}
				return _server;
			}
		}

		// A fresh start from Boot; prefs given as key=value are saved before it (user_name, password, ...).
		public static void Boot(params string[] prefs)
		{
			// Start the server before the game boots, so GAME_SERVER is already set.
			_ = Server;
			Host.Reset();
			Host.ResourcesPath = Path.GetFullPath(Path.Combine(SourceDir(), "../../Resources"));
			// A new prefs file on every boot, so nothing saved by an earlier test carries over.
			Host.PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
			// Each pref gets PREFS_KEY in front. A leading "!" writes the rest of the line as it
			// is, without the prefix.
			File.WriteAllLines(Host.PrefsPath, prefs.Select(p => p.StartsWith("!") ? p.Substring(1) : GlobalConfig.PREFS_KEY + p));
			// Reset the statics before Boot, because the game reads them while it starts.
			ResetStatics();
			Player.Program.Boot();
		}

		static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string file = "") { return Path.GetDirectoryName(file); }

		// The game's own statics that a new process would start with.
		static void ResetStatics()
		{
			GameController.is_ready = false;
			GameController.is_connect = true;
			GameController.is_button_active = true;
			GameController.is_tutorial_flag = false;
			// Every public static bool field of UserData is set to false. Non-bool fields are set
			// one by one below.
			foreach (var f in typeof(UserData).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
				if (f.FieldType == typeof(bool)) f.SetValue(null, false);
			UserData.nickname = string.Empty;
			UserData.cur_continent_id = -1;
			UserData.rest_greet_count = -1;
			NwEnemyConfig.battle_mode = NwEnemyConfig.BattleMode.RAID;
			NwEnemyConfig.cur_enemy_id = NwEnemyConfig.cur_pvp_id = NwQuestConfig.cur_quest_id = -1;
			NwEnemyConfig.from_status = NwConfig.PARAM_NONE_STR;
			NwEnemyConfig.from_webview = NwEnemyConfig.is_quest_boss = NwQuestConfig.is_area_select = false;
		}

		// Boot with a saved player of the server's data (user1001 unless named), touch the title and run until MyPage is shown.
		public static void LoginToMyPage(string user = "user1001")
		{
			// "user1001" gives "1001", which makes password pass1001 and user_id 1001. The name
			// must keep its 4-letter prefix.
			string n = user.Substring(4);
			Boot("user_name=" + user, "password=pass" + n, "user_id=" + n, "tutorial_id=-1");
			Wait(3);
			Assert.True(GameRun.Tap("LoginManager/touch_screen_obj"));
			// The notice page always comes first after login. Its web view must be active before
			// the load event is sent.
			WaitFor(() => Host.LoadedScene == "Notice" && WebViewManager.instance.is_active, 20);
			Assert.True(Player.Program.Send("WebViewManager", "pageEvent", "{\"type\":\"load\"}"));
			WaitFor(() => Host.LoadedScene == "MyPage", 20);
			Wait(2);
		}

		public static void Wait(float seconds) { Host.RunFor(seconds); }

		// Runs frames until the condition holds (game time limit).
		public static void WaitFor(Func<bool> done, float seconds = 10)
		{
			// The time limit is game time in 0.1-second steps: 20 seconds is at most 200 steps,
			// however slow the machine.
			for (float t = 0; t < seconds && !done(); t += 0.1f) Host.RunFor(0.1f);
			// The condition is checked once more after the loop. On failure the message shows the
			// loaded scenes and the whole shown text.
			Assert.True(done(), "still waiting; scenes: " + string.Join(",", Host.LoadedScenes) + "\n" + Shown());
		}

		public static string Shown() { return Player.Program.Show(); }

		public static bool Tap(string obj) { return Player.Program.Tap(obj); }
	}
}
