/*
 * Exercises the Guild scene as the three seeded players, each reached through ToGuild. Actions are
 * either taps on shown objects or the same messages the buttons send, and each is followed by a
 * fixed 1.5-second wait for server traffic. Confirmation popups are matched by their leading text
 * through Popup, and Yes or Ok then close them. Texts pulls the quoted string from every shown
 * line whose path ends with a given suffix, so whole lists can be compared in display order.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// user1001 はギルド 301 のマスター、user1002 は未加入の新しいプレイヤー、user1003 はギルド 302 の一般メンバー
	public class GuildTests
	{
		[Fact]
		public void TopShowsOwnGuildOrTheJoinBoard()
		{
			ToGuild();
			Assert.True(Shows("mine_page_manager/top_board/txt_guild_name \"蒼の騎士団\""));
			Assert.True(Shows("mine_page_manager/guild_id \"301\""));
			// The master menu appears only for the master; MemberLeavesGuild checks that it is
			// absent for an ordinary member.
			Assert.True(Shows("mine_page_manager/master_menu"));

			// 未加入なら初回はギルドのヘルプが開き、閉じると未加入の板
			ToGuild("user1002", false);
			// With closeHelp false the help page is still open, and the unaffiliated board stays
			// hidden until the page's load event is sent.
			Assert.False(Shows("GuildTop/independece_object"));
			Assert.True(Player.Program.Send("WebViewManager", "pageEvent", "{\"type\":\"load\"}"));
			GameRun.WaitFor(() => Shows("GuildTop/independece_object"));
			Assert.False(Shows("GuildTop/mine_page_manager"));
		}

		[Fact]
		public void CreateGuild()
		{
			ToGuild("user1002");
			Send("GuildTop", "cb_guild_create");
			// 名前が空のうちは作成ボタンが押せない
			Assert.False(GameRun.Tap("create_prefab/btn_create"));
			// showGuildName opens the text window and Type fills it. The half-second wait lets the
			// name reach the create form before it is checked.
			Send("create_prefab", "showGuildName");
			Assert.True(Player.Program.Type("TextFieldWindow", "白銀の翼"));
			GameRun.Wait(0.5f);
			Assert.True(Shows("create_prefab/txt_guild_name \"白銀の翼\""));
			Tap("create_prefab/btn_create");
			Yes("ギルド「白銀の翼」を作成しますか？");
			// Popup only waits for the text and taps nothing, so this success popup is left open
			// as the test ends.
			Popup("ギルド「白銀の翼」を作成しました。");
		}

		[Fact]
		public void ApplicationCancelledInvitationsRefusedAndJoined()
		{
			ToGuild("user1002");
			Send("GuildTop", "cb_invite_list");
			Assert.Equal(new[] { "紅の旅団", "満月の宴" }, Texts("guild_board_prefab/txt_guild_name"));
			// After the right button of board #1 is confirmed, only 満月の宴 remains, so that row held
			// the pending application.
			Tap("guild_board_prefab/btn_right_obj#1");
			Yes("加入申請を取り消しますか？");
			Ok("加入申請を取り消しました。");
			Assert.Equal(new[] { "満月の宴" }, Texts("guild_board_prefab/txt_guild_name"));

			// btn_invite brings back a list with both names. The right button of #2 then refuses
			// an invitation and removes 満月の宴, and the left button of the remaining row joins 紅の旅団.
			Tap("invite_list_prefab/btn_invite");
			Assert.Equal(new[] { "紅の旅団", "満月の宴" }, Texts("guild_board_prefab/txt_guild_name"));
			Tap("guild_board_prefab/btn_right_obj#2");
			Yes("勧誘を断りますか？");
			Ok("勧誘を断りました。");
			Assert.Equal(new[] { "紅の旅団" }, Texts("guild_board_prefab/txt_guild_name"));
			Tap("guild_board_prefab/btn_left_obj#1");
			Yes("このギルドに加入しますか？");
			Ok("ギルドに加入しました。");
		}

		[Fact]
		public void OtherGuildsPageTakesAnApplicationUnlessFull()
		{
			ToGuild("user1002");
			Send("GuildTop", "cb_invite_list");
			Send("guild_board_prefab#1", "touchGotoGuild");
			GameRun.WaitFor(() => Shows("other_page_manager/top_board/txt_guild_name \"紅の旅団\""), 20);
			// Shown marks an enabled button with [button]; after the application it reads [button
			// off].
			Assert.True(Shows("other_page_manager/btn_entry [button]"));
			Tap("other_page_manager/btn_entry");
			Yes("このギルドに加入申請しますか？");
			Ok("加入申請しました。");
			Assert.True(Shows("other_page_manager/btn_entry [button off]"));

			Send("GuildTop", "backPhase");
			GameRun.WaitFor(() => Shows("GuildTop/independece_object"), 20);
			Send("GuildTop", "cb_invite_list");
			Send("guild_board_prefab#2", "touchGotoGuild");
			// The second guild shows 20/20 members, so the application is answered with the
			// full-guild popup instead of an OK.
			GameRun.WaitFor(() => Shows("other_page_manager/top_board/txt_guild_member_num \"20/20人\""), 20);
			Tap("other_page_manager/btn_entry");
			Yes("このギルドに加入申請しますか？");
			Popup("ギルドの人数が上限に達しています。");
		}

		[Fact]
		public void SearchedPlayersGuildRefusesWhenFull()
		{
			ToGuild("user1002");
			ToSearch();
			// For an unaffiliated searcher the found player's left button offers 加入申請. For the
			// master in SearchPlayerAndInvite the same player offers 勧誘.
			Search("100002003");
			Assert.True(Shows("player_board/txt_guild_name \"満月の宴\""));
			Assert.Equal(new[] { "加入申請" }, Texts("player_board/txt_left"));
			Tap("player_board/btn_left");
			Yes("このギルドに加入申請しますか？");
			Popup("ギルドの人数が上限に達しています。");
		}

		[Fact]
		public void MemberLeavesGuild()
		{
			ToGuild("user1003");
			Assert.True(Shows("mine_page_manager/top_board/txt_guild_name \"紅の旅団\""));
			Assert.True(Shows("mine_page_manager/general_menu"));
			Assert.False(Shows("mine_page_manager/master_menu"));
			// 除名・設定・勧誘のボタンはマスターのメニューの中
			foreach (var button in new[] { "btn_purge", "btn_setting", "btn_invite" }) Assert.False(Shows(button));
			// cb_drawal is sent directly. After leaving, the scene falls back to the unaffiliated
			// board.
			Send("GuildTop", "cb_drawal");
			Yes("ギルド「紅の旅団」を脱退しますか？");
			Ok("ギルド「紅の旅団」を脱退しました。");
			GameRun.WaitFor(() => Shows("GuildTop/independece_object"), 20);
		}

		[Fact]
		public void MembersLoadMoreAndRankingGreets()
		{
			ToGuild();
			Send("GuildTop", "cb_member");
			// The first page holds three members, and the second row's post is sub-master.
			Assert.Equal(new[] { "リオ", "アレン", "サラ" }, Texts("Mover/player_board_prefab/name_text"));
			Assert.Equal("サブマスター", Texts("Mover/player_board_prefab/member_post_text")[1]);
			// 最初のページの後は「もっと見る」で次のページ（offset 3）
			Tap("Mover/btn_load_prefab");
			// Waiting for exactly four rows confirms one more member was appended. The load button
			// then shows as disabled.
			GameRun.WaitFor(() => Texts("Mover/player_board_prefab/name_text").Length == 4);
			Assert.Equal("ミナ", Texts("Mover/player_board_prefab/name_text")[3]);
			Assert.True(Shows("Mover/btn_load_prefab [button off]"));
			Send("GuildTop", "backPhase");

			Send("GuildTop", "cb_ranking");
			Assert.True(Shows("member_prefab/title_text \"メンバーランキング\""));
			// 自分（リオ）の行には挨拶ボタンが無いので、一つ目はアレン
			Tap("player_board_prefab/btn_right_obj#1");
			Assert.True(Player.Program.Type("TextFieldWindow", "よろしく！"));
			// The greeting typed into the text window is sent, and after OK the window is gone.
			Ok("挨拶しました！");
			Assert.False(Shows("TextFieldWindow"));

			// 行からメンバーのステータスへ。お気に入りでないサラは追加でき、追加すると押せなくなる
			Send("player_board_prefab#3", "loadStatus");
			GameRun.WaitFor(() => Shows("StatusInfo/txt_user_name \"サラ\""), 20);
			Tap("StatusInfo/favorite_button");
			Yes("サラさんをお気に入りに追加しますか？");
			Ok("サラさんをお気に入りに追加しました。");
			Assert.True(Shows("StatusInfo/favorite_button [button off]"));
		}

		[Fact]
		public void ExpelMember()
		{
			ToGuild();
			Tap("master_menu/btn_purge");
			// マスター（リオ）の行には除名ボタンが無いので、二つ目はサラ
			Tap("player_board_prefab/btn_right_obj#2");
			Yes("サラさんを除名しますか？");
			Ok("サラさんを除名しました。");
			// The result is checked through GuildManager.IsReload being set after the OK.
			Assert.True(GuildManager.IsReload);
		}

		[Fact]
		public void SetAndReleasePost()
		{
			ToGuild();
			Send("GuildTop", "cb_post");
			// pushAccessPost on the third board opens post assignment for that member, with
			// sub-master on the first post board.
			Send("player_board_prefab#3", "pushAccessPost");
			Assert.True(Shows("post_prefab/name_txt \"サラ\""));
			Assert.True(Shows("post_board_prefab/post_txt \"サブマスター\""));
			Send("post_board_prefab#1", "cb_Grant");
			Yes("サブマスターに任命しますか？");
			Ok("サブマスターに任命しました。");

			// 役職の一覧に戻り、アレンのサブマスターを解く
			Assert.True(Shows("GuildTop/header/txt_title \"役職\""));
			// For the release only the confirmation question is checked; the test ends before
			// answering it.
			Send("player_board_prefab#2", "pushPostReject");
			Yes("役職を解除しますか？");
		}

		[Fact]
		public void AcceptApplicant()
		{
			ToGuild();
			Tap("master_menu/btn_invite");
			// Two applicants are listed, and approving the second leaves one.
			Assert.Equal(new[] { "ゴウ", "サラ" }, Texts("entry_prefab/scroll_list/Mover/player_board_prefab/name_text"));
			Tap("player_board_prefab/btn_left_obj#2");
			Yes("加入を承認しますか？");
			Ok("加入を承認しました。");
			Assert.Equal(new[] { "ゴウ" }, Texts("entry_prefab/scroll_list/Mover/player_board_prefab/name_text"));
		}

		[Fact]
		public void RenameAndDissolve()
		{
			ToGuild();
			Tap("master_menu/btn_setting");
			Tap("setting_prefab/btn_name");
			Assert.True(Player.Program.Type("TextFieldWindow", "白銀の騎士団"));
			GameRun.Wait(0.5f);
			// The typed name is given half a second to settle, then the rename is sent as a
			// message rather than a tap.
			Send("setting_prefab", "startChangeNameConnect");
			Ok("ギルド名を変更しました。");
			Assert.True(Shows("setting_prefab/txt_guild_name \"白銀の騎士団\""));

			Tap("setting_prefab/btn_dissolve");
			// Dissolving asks twice before the result popup appears.
			Yes("ギルド「白銀の騎士団」を解散しますか？");
			Yes("本当に解散しますか？");
			Popup("ギルド「白銀の騎士団」を解散しました。");
		}

		[Fact]
		public void SearchPlayerAndInvite()
		{
			ToGuild();
			ToSearch();
			// An id with no player gives the not-found popup, which is closed before the next
			// search.
			Search("000000000");
			Ok("プレイヤーが見つかりません。");

			Search("100002003");
			Assert.True(Shows("player_board/txt_name \"ゴウ\""));
			Assert.True(Shows("player_board/txt_guild_name \"満月の宴\""));
			Assert.Equal(new[] { "勧誘" }, Texts("player_board/txt_left"));
			Tap("player_board/btn_left");
			Yes("ゴウさんをギルドに勧誘しますか？");
			Popup("ゴウさんをギルドに勧誘しました。");
		}

		// マイページからフッターでギルドへ（未加入なら closeHelp で初回のヘルプを閉じた後の画面まで）
		static void ToGuild(string user = "user1001", bool closeHelp = true)
		{
			GameRun.LoginToMyPage(user);
			Assert.True(GameRun.Tap("Footer_Guild"));
			GameRun.WaitFor(() => Host.LoadedScene == "Guild", 20);
			// Either guild view counts, and so does an open web view, because an unaffiliated
			// player's first visit opens the help page instead.
			GameRun.WaitFor(() => Shows("GuildTop/mine_page_manager") || Shows("GuildTop/independece_object") || WebViewManager.instance.is_active, 20);
			GameRun.Wait(0.5f);
			// Only when closeHelp is set and the help page is open does it send the load event and
			// wait for the board. Otherwise the caller sees whatever is shown.
			if (closeHelp && WebViewManager.instance.is_active)
			{
				Assert.True(Player.Program.Send("WebViewManager", "pageEvent", "{\"type\":\"load\"}"));
				GameRun.WaitFor(() => Shows("GuildTop/independece_object"));
			}
		}

		static void ToSearch()
		{
			// Search runs in its own PlayerSearch scene; the extra second passes before Search
			// sends to its manager.
			Send("GuildTop", "cb_player_search");
			GameRun.WaitFor(() => Host.LoadedScene == "PlayerSearch", 20);
			GameRun.Wait(1);
		}

		static void Search(string id)
		{
			// Opens the id window, types the id and starts the search; callers check the outcome
			// themselves.
			Send("PlayerSearchManager", "showIdWindow");
			Assert.True(Player.Program.Type("TextFieldWindow", id));
			Send("PlayerSearchManager", "startSearchConnect");
		}

		// シーンで結線されたボタンと同じ SendMessage を送り、通信を待つ
		static void Send(string obj, string method)
		{
			Assert.True(Player.Program.Send(obj, method));
			GameRun.Wait(1.5f);
		}

		/// <summary>
		/// Asserts that the tap succeeded, so a disabled button has to be tried through GameRun.Tap
		/// directly, as at 264.
		/// </summary>
		static void Tap(string obj) { Assert.True(GameRun.Tap(obj)); GameRun.Wait(1.5f); }

		// ポップアップがその文で始まるまで待ち、はい・OK で閉じる
		static void Popup(string text) { GameRun.WaitFor(() => Shows("PopupText \"" + text)); }
		static void Yes(string text) { Popup(text); Tap("PopupYes"); }
		static void Ok(string text) { Popup(text); Tap("PopupOk"); }

		/// <summary>
		/// A plain substring check over the whole Shown text, so a short name such as a button
		/// matches anywhere in any path.
		/// </summary>
		static bool Shows(string text) { return GameRun.Shown().Contains(text); }

		// パスがその末尾で終わる物の文字列（show の順、一覧なら上から）
		static string[] Texts(string path)
		{
			// The path must start the line or follow a slash, so only whole trailing segments
			// match. An optional [button ...] tag may follow, and group 3 captures the quoted text
			// up to the line end. For example, a line ending Mover/player_board_prefab/name_text
			// "X" yields X for the path player_board_prefab/name_text.
			var line = new Regex("(^|/)" + Regex.Escape(path) + "( \\[button[^\\]]*\\])? \"(.*)\"$");
			// Lines are end-trimmed because the pattern is anchored with $, and lines without a
			// quoted text yield nothing.
			return GameRun.Shown().Split('\n').Select(l => line.Match(l.TrimEnd())).Where(m => m.Success).Select(m => m.Groups[3].Value).ToArray();
		}
	}
}
