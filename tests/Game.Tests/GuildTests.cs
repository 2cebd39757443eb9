using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GuildTests
	{
		[Fact]
		public void TopShowsOwnGuildOrTheJoinMenu()
		{
			ToGuild();
			Assert.Equal("蒼の騎士団", Text("mine_page_manager/top_board/txt_guild_name"));
			Assert.Equal("301", Text("mine_page_manager/guild_id"));
			Assert.NotNull(Player.Program.Find("mine_page_manager/master_menu"));

			NotInGuild(() =>
			{
				ToGuild();
				// 初回はギルドのヘルプが開き、閉じると未加入のメニュー
				Assert.False(On("independece_object"));
				Assert.True(Player.Program.Send("WebViewManager", "pageEvent", "{\"type\":\"load\"}"));
				GameRun.WaitFor(() => On("independece_object"));
				Assert.False(On("mine_page_manager"));
			});
		}

		[Fact]
		public void CreateGuild()
		{
			NotInGuild(() =>
			{
				ToGuild(true);
				Send("GuildTop", "cb_guild_create");
				Assert.False(Enabled("create_prefab/btn_create"));
				Send("create_prefab", "showGuildName");
				Assert.True(Player.Program.Type("TextFieldWindow", "白銀の翼"));
				GameRun.Wait(0.5f);
				Assert.Equal("白銀の翼", Text("create_prefab/txt_guild_name"));
				Assert.True(Enabled("create_prefab/btn_create"));
				Send("create_prefab", "cb_create");
				Yes();
				Assert.Equal("ギルド「白銀の翼」を作成しました。", Popup());
			});
		}

		[Fact]
		public void MembersAndRankingWithGreet()
		{
			ToGuild();
			Send("GuildTop", "cb_member");
			Assert.Equal(new[] { "リオ", "アレン", "サラ", "ミナ" }, Texts("member_prefab/scroll_list/Mover/player_board/name_text"));
			Assert.Equal("サブマスター", Text(Board("アレン"), "member_post_text"));
			Send("GuildTop", "backPhase");
			GameRun.Wait(1);

			Send("GuildTop", "cb_ranking");
			Assert.Equal("メンバーランキング", Text("member_prefab/title_text"));
			TapIn(Board("アレン"), "btn_right_obj");
			Assert.True(Player.Program.Type("TextFieldWindow", "よろしく！"));
			Assert.StartsWith("挨拶しました！", Popup());
			Ok();
			Assert.False(On("TextFieldWindow"));
		}

		[Fact]
		public void ExpelMember()
		{
			ToGuild();
			Send("GuildTop", "cb_expulsion");
			Assert.False(Board("リオ").transform.Find("btn_right_obj").gameObject.activeSelf);
			TapIn(Board("サラ"), "btn_right_obj");
			Assert.Equal("サラさんを除名しますか？", Popup());
			Yes();
			Assert.Equal("サラさんを除名しました。", Popup());
			Ok();
			Assert.True(GuildManager.IsReload);
		}

		[Fact]
		public void SetPost()
		{
			ToGuild();
			Send("GuildTop", "cb_post");
			Board("サラ").SendMessage("pushAccessPost");
			GameRun.Wait(2);
			Assert.Equal("サラ", Text("post_prefab/name_txt"));
			var sub = Host.AllActiveObjects().First(g => g.name == "post_board" && Text(g, "post_txt") == "サブマスター");
			sub.SendMessage("cb_Grant");
			Assert.Equal("サブマスターに任命しますか？", Popup());
			Yes();
			Assert.Equal("サブマスターに任命しました。", Popup());
		}

		[Fact]
		public void AcceptApplicant()
		{
			ToGuild();
			Send("GuildTop", "cb_entry");
			Assert.Equal(new[] { "ゴウ", "サラ" }, Texts("entry_prefab/scroll_list/Mover/player_board/name_text"));
			TapIn(Board("ゴウ"), "btn_left_obj");
			Assert.Equal("加入を承認しますか？", Popup());
			Yes();
			Assert.Equal("加入を承認しました。", Popup());
			Ok();
		}

		[Fact]
		public void AcceptInvitation()
		{
			NotInGuild(() =>
			{
				ToGuild(true);
				Send("GuildTop", "cb_invite_list");
				Send("invite_list_prefab", "touchInvite");
				Assert.Equal(new[] { "紅の旅団", "満月の宴" }, Texts("invite_list_prefab/scroll_list/Mover/guild_board/txt_guild_name"));
				TapIn(GuildBoard("紅の旅団"), "btn_left_obj");
				Assert.Equal("このギルドに加入しますか？", Popup());
				Yes();
				Assert.Equal("ギルドに加入しました。", Popup());
				GameRun.Server.SetAnswer("GET", "guilds/@me", MemberOfGuild302());
				Ok();
				GameRun.WaitFor(() => Text("mine_page_manager/top_board/txt_guild_name") == "紅の旅団", 20);
			});
		}

		[Fact]
		public void ApplyAndCancel()
		{
			NotInGuild(() =>
			{
				ToGuild(true);
				Send("GuildTop", "cb_invite_list");
				Assert.Equal(new[] { "紅の旅団", "満月の宴" }, Texts("invite_list_prefab/scroll_list/Mover/guild_board/txt_guild_name"));
				GuildBoard("紅の旅団").SendMessage("touchGotoGuild");
				GameRun.WaitFor(() => Text("other_page_manager/top_board/txt_guild_name") == "紅の旅団", 20);
				Assert.True(Enabled("other_page_manager/btn_entry"));
				Send("GuildTop", "cb_Subscription");
				Assert.Equal("このギルドに加入申請しますか？", Popup());
				Yes();
				Assert.Equal("加入申請しました。", Popup());
				Ok();
				Assert.False(Enabled("other_page_manager/btn_entry"));

				Send("GuildTop", "backPhase");
				GameRun.WaitFor(() => On("independece_object"), 20);
				Send("GuildTop", "cb_invite_list");
				TapIn(GuildBoard("満月の宴"), "btn_right_obj");
				Assert.Equal("加入申請を取り消しますか？", Popup());
				Yes();
				Assert.Equal("加入申請を取り消しました。", Popup());
			});
		}

		[Fact]
		public void LeaveGuild()
		{
			GameRun.Server.SetAnswer("GET", "guilds/@me", MemberOfGuild302());
			try
			{
				ToGuild();
				Assert.NotNull(Player.Program.Find("mine_page_manager/general_menu"));
				Send("GuildTop", "cb_drawal");
				Assert.Equal("ギルド「紅の旅団」を脱退しますか？", Popup());
				Yes();
				Assert.Equal("ギルド「紅の旅団」を脱退しました。", Popup());
			}
			finally { GameRun.Server.SetAnswer("GET", "guilds/@me", null); }
		}

		[Fact]
		public void RenameAndDissolve()
		{
			ToGuild();
			Send("GuildTop", "cb_master_cmd");
			Send("setting_prefab", "cb_name_chg");
			Assert.True(Player.Program.Type("TextFieldWindow", "白銀の騎士団"));
			GameRun.Wait(0.5f);
			Send("setting_prefab", "startChangeNameConnect");
			Assert.Equal("ギルド名を変更しました。", Popup());
			Ok();
			Assert.Equal("白銀の騎士団", Text("setting_prefab/txt_guild_name"));

			Send("setting_prefab", "cb_dismissal");
			Assert.Equal("ギルド「白銀の騎士団」を解散しますか？", Popup());
			Yes();
			Assert.StartsWith("本当に解散しますか？", Popup());
			Yes();
			Assert.Equal("ギルド「白銀の騎士団」を解散しました。", Popup());
		}

		[Fact]
		public void SearchPlayerAndInvite()
		{
			ToGuild();
			ToSearch();
			Search("000000000");
			Assert.Equal("プレイヤーが見つかりません。", Popup());
			Ok();

			Search("100002003");
			Assert.Equal("ゴウ", Text("player_board/txt_name"));
			Assert.Equal("満月の宴", Text("player_board/txt_guild_name"));
			Assert.Equal("勧誘", Text("player_board/txt_left"));
			Press("player_board/btn_left");
			Assert.Equal("ゴウさんをギルドに勧誘しますか？", Popup());
			Yes();
			Assert.Equal("ゴウさんをギルドに勧誘しました。", Popup());
		}

		[Fact]
		public void FullGuildRefusesAnApplication()
		{
			NotInGuild(() =>
			{
				ToGuild(true);
				ToSearch();
				Search("100002003");
				Assert.Equal("加入申請", Text("player_board/txt_left"));
				Press("player_board/btn_left");
				Yes();
				Assert.Equal("ギルドの人数が上限に達しています。", Popup());
			});
		}

		// マイページからフッターでギルドへ（未加入で helpClosed ならヘルプを閉じた後の画面まで）
		static void ToGuild(bool helpClosed = false)
		{
			GameRun.Boot("user_name=user1001", "password=pass1001", "user_id=1001", "tutorial_id=-1");
			GameRun.Wait(3);
			Assert.True(Player.Program.Send("LoginManager", "cbTouchScreen"));
			GameRun.WaitFor(() => Host.LoadedScene == "Notice" || Host.LoadedScene == "MyPage", 20);
			if (Host.LoadedScene == "Notice")
			{
				GameRun.WaitFor(() => WebViewManager.instance.is_active, 5);
				Assert.True(Player.Program.Send("WebViewManager", "pageEvent", "{\"type\":\"load\"}"));
			}
			GameRun.WaitFor(() => Host.LoadedScene == "MyPage", 20);
			GameRun.Wait(1);
			Assert.True(GameRun.Tap("Footer_Guild"));
			GameRun.WaitFor(() => Host.LoadedScene == "Guild", 20);
			// 表示が決まると三つの板のうち一つ（ヘルプ中は無し）だけが出る
			GameRun.WaitFor(() => new[] { "mine_page_manager", "other_page_manager", "independece_object" }.Count(On) <= 1, 20);
			GameRun.Wait(0.5f);
			if (helpClosed && !On("independece_object"))
			{
				Assert.True(Player.Program.Send("WebViewManager", "pageEvent", "{\"type\":\"load\"}"));
				GameRun.WaitFor(() => On("independece_object"));
			}
		}

		static void ToSearch()
		{
			Send("GuildTop", "cb_player_search");
			GameRun.WaitFor(() => Host.LoadedScene == "PlayerSearch", 20);
			GameRun.Wait(1);
		}

		static void Search(string id)
		{
			Send("PlayerSearchManager", "showIdWindow");
			Assert.True(Player.Program.Type("TextFieldWindow", id));
			Send("PlayerSearchManager", "startSearchConnect");
		}

		// ギルドに入っていないプレイヤー（@me は not_found、他のギルドの viewer もギルドなし）
		static void NotInGuild(Action body)
		{
			var other = Doc("GET/guilds/_.json");
			other["viewer"].AsObject().Remove("guild");
			var search = Doc("POST/searches.json");
			search["viewer"].AsObject().Remove("guild");
			GameRun.Server.SetAnswer("GET", "guilds/@me", "{\"_status\":400,\"error\":\"not_found\"}");
			GameRun.Server.SetAnswer("GET", "guilds/_", other.ToJsonString());
			GameRun.Server.SetAnswer("POST", "searches", search.ToJsonString());
			try { body(); }
			finally
			{
				GameRun.Server.SetAnswer("GET", "guilds/@me", null);
				GameRun.Server.SetAnswer("GET", "guilds/_", null);
				GameRun.Server.SetAnswer("POST", "searches", null);
			}
		}

		// ギルド 302 の一般メンバー（役職の権限なし）としての @me
		static string MemberOfGuild302()
		{
			var doc = Doc("GET/guilds/_.json");
			doc["entry"]["memberFlag"] = true;
			doc["viewer"] = JsonNode.Parse("{\"id\":1001,\"guild\":{\"id\":302,\"name\":\"紅の旅団\",\"level\":3,\"maxMemberCount\":20,\"memberCount\":8},\"restGreetCount\":5}");
			return doc.ToJsonString();
		}

		static JsonNode Doc(string path)
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", path)));
		}

		// ボタンの押下（シーンで結線されたボタンと同じ SendMessage）を送り、通信を待つ
		static void Send(string obj, string method)
		{
			Assert.True(Player.Program.Send(obj, method));
			GameRun.Wait(1.5f);
		}

		static string Popup()
		{
			GameRun.WaitFor(() => On("PopupText"), 10);
			return Text(Host.AllActiveObjects().Last(g => g.name == "PopupText"));
		}

		static void Yes() { Assert.True(GameRun.Tap("PopupYes")); GameRun.Wait(1.5f); }
		static void Ok() { Assert.True(GameRun.Tap("PopupOk")); GameRun.Wait(1.5f); }

		static string Text(string path) { var go = Player.Program.Find(path); return go == null ? null : Text(go); }
		static string Text(GameObject go, string child) { return Text(go.transform.Find(child).gameObject); }
		static string Text(GameObject go)
		{
			// GetComponent は代役の作った物に無い部品を足すので、持っている部品から探す
			foreach (var c in go.GetComponents<Component>())
			{
				if (c is LHText l) return l.Text;
				if (c is SpriteText t) return t.Text;
			}
			return null;
		}

		static string[] Texts(string path)
		{
			return Host.AllActiveObjects().Where(g => ("/" + Host.PathOf(g)).EndsWith("/" + path)).Select(Text).ToArray();
		}

		static GameObject Board(string nickname)
		{
			return Host.AllActiveObjects().First(g => g.name == "player_board" && g.transform.parent != null && g.transform.parent.name == "Mover" && Text(g, "name_text") == nickname);
		}

		static GameObject GuildBoard(string guild)
		{
			return Host.AllActiveObjects().First(g => g.name == "guild_board" && Text(g, "txt_guild_name") == guild);
		}

		static void TapIn(GameObject board, string child) { Press(board.transform.Find(child).gameObject); }

		// ボタンを押す（絵のないボタンは LHButton が押された時と同じく cb_object へ cb_push_method を送る）
		static void Press(string path) { var go = Player.Program.Find(path); Assert.NotNull(go); Press(go); }
		static void Press(GameObject go)
		{
			Assert.True(go.activeInHierarchy);
			var lh = go.GetComponents<LHButton>().FirstOrDefault();
			Assert.True(lh == null || lh.is_enabled);
			var ui = go.GetComponentsInChildren<UIButton>().FirstOrDefault();
			if (ui != null) Assert.True(ui.SimulateTap());
			else lh.cb_object.SendMessage(lh.cb_push_method);
			GameRun.Wait(1.5f);
		}

		static bool On(string name) { return Host.AllActiveObjects().Any(g => g.name == name); }

		static bool Enabled(string path) { return Player.Program.Find(path).GetComponents<LHButton>().First().is_enabled; }
	}
}
