/*
 * Checks job, favourite, status, title, web-page, invite and option screens end to end. Each test
 * logs in and taps a footer button through Open, then acts by tapping, typing into TextFieldWindow
 * or sending messages. It asserts on the shown text, the loaded scene, PlayerPrefs or static game
 * fields. Popups are confirmed through Ok, which waits for the exact popup text before tapping OK.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// ジョブ・お気に入り・ステータス・称号・アルバム/ランキング/ヘルプ・招待・オプション
	public class StatusTests
	{
		/// <summary>
		/// Like the shop helper, but it waits one more second after the scene loads before the
		/// caller inspects it.
		/// </summary>
		static void Open(string footer, string scene)
		{
			GameRun.LoginToMyPage();
			Assert.True(GameRun.Tap("Footer_" + footer));
			GameRun.WaitFor(() => Host.LoadedScene == scene, 20);
			GameRun.Wait(1);
		}

		static void WaitShown(string text, float seconds = 10) { GameRun.WaitFor(() => GameRun.Shown().Contains(text), seconds); }

		/// <summary>
		/// Also waits one second after the message, so callers can check the result without their
		/// own wait.
		/// </summary>
		static void Send(string obj, string method) { Assert.True(Player.Program.Send(obj, method), "send " + obj + " " + method); GameRun.Wait(1); }

		/// <summary>
		/// Waits for a popup with exactly this text, taps OK and allows a second for the popup to
		/// close.
		/// </summary>
		static void Ok(string text)
		{
			WaitShown("PopupText \"" + text + "\"");
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.Wait(1);
		}

		[Fact]
		public void JobChangeChangesAvatar()
		{
			Open("Job", "Job");
			WaitShown("txt_job_name \"アーチャー\"");
			// まだ得ていないメイジは解放の条件を見せ、変えられない
			Assert.True(GameRun.Tap("Mover/job_container_prefab#3/avatar_sprite"));
			WaitShown("JobDetail/txt_name \"メイジ\"");
			Assert.Contains("JobDetail/txt_avatar_get_description \"レベル20で解放\"", GameRun.Shown());
			Assert.Contains("JobDetail/btn_change [button off]", GameRun.Shown());
			Assert.True(GameRun.Tap("JobMain/header/btn_back"));
			GameRun.Wait(1);
			Assert.True(GameRun.Tap("Mover/job_container_prefab#2/avatar_sprite"));
			WaitShown("JobDetail/txt_name \"アーチャー\"");
			Assert.True(GameRun.Tap("JobDetail/btn_change"));
			Ok("アバターを変更しました。");
			// Beyond the popup, the JobDetail component itself must record that the change
			// happened.
			Assert.True(Player.Program.Find("JobDetail").GetComponent<JobDetail>().isChange);
		}

		[Fact]
		public void FavoriteSortedAndRemoved()
		{
			Open("Favorite", "Favorite");
			WaitShown("txt_user_name \"ミナ\"");
			Send("FavoriteMain", "showSortWindow");
			Assert.True(GameRun.Tap("DropItem_2"));
			GameRun.Wait(1);
			WaitShown("sort_text \"最大ダメージが大きい順\"");
			// Collects every active txt_user_name text in the order Host.AllActiveObjects returns
			// them, which the assert treats as display order after the sort picked by DropItem_2.
			var names = Host.AllActiveObjects().Where(g => g.name == "txt_user_name").Select(g => g.GetComponent<SpriteText>().Text).ToArray();
			Assert.Equal(new[] { "ゴウ", "ミナ", "アレン" }, names);
			// After sorting, the second container holds the player who is removed here.
			Send("favorite_container_prefab#2", "touchRemove");
			WaitShown("PopupText \"ミナさんをお気に入りから外しますか？\"");
			Assert.True(GameRun.Tap("PopupYes"));
			Ok("ミナさんをお気に入りから外しました。");
			Assert.DoesNotContain("\"ミナ\"", GameRun.Shown());
			Assert.Contains("\"ゴウ\"", GameRun.Shown());
			Assert.Contains("\"アレン\"", GameRun.Shown());
		}

		[Fact]
		public void StatusIntroChangedAndOtherPlayerGreeted()
		{
			Open("Status", "Status");
			WaitShown("StatusInfo/txt_user_name \"リオ\"");
			Assert.True(GameRun.Tap("StatusMain/btn_edit"));
			Assert.True(Player.Program.Type("TextFieldWindow", "よろしくお願いします"));
			GameRun.Wait(2);
			WaitShown("StatusMain/txt_introduce \"よろしくお願いします\"");
			// 挨拶一覧
			Send("StatusInfo", "touchGreetList");
			WaitShown("txt_title \"挨拶一覧\"");
			WaitShown("txt_description \"ありがとう！\"");
			// 挨拶をくれた人のステータスへ行って挨拶する
			Assert.True(GameRun.Tap("container_prefab#1/sprite"));
			GameRun.WaitFor(() => GameRun.Shown().Contains("StatusInfo/txt_user_name \"アレン\""), 20);
			Assert.True(GameRun.Tap("StatusInfo/btn_greet"));
			GameRun.Wait(1);
			Assert.True(Player.Program.Type("TextFieldWindow", "こんにちは"));
			GameRun.Wait(2);
			WaitShown("PopupText \"挨拶しました！");
		}

		[Fact]
		public void TitleChanged()
		{
			Open("Award", "Award");
			WaitShown("txt_name \"レイドハンター\"");
			Assert.True(GameRun.Tap("award_item_prefab#2"));
			var item = Player.Program.Find("award_item_prefab#2");
			// Selecting the second title must put the raid text on the AwardMain/txt_get line;
			// First throws if no such line exists.
			Assert.Contains("レイド", GameRun.Shown().Split('\n').First(l => l.StartsWith("AwardMain/txt_get")));
			Assert.True(GameRun.Tap("AwardMain/btn_decide"));
			GameRun.Wait(1);
			// Deciding must move the equip mark under the chosen item, checked by comparing its
			// parent transform.
			Assert.Same(item.transform, Player.Program.Find("equip_mark").transform.parent);
		}

		[Fact]
		public void AlbumRankingHelpOpenTheirPages()
		{
			Open("Album", "Album");
			WaitShown("WebViewManager/view \"https://localhost/web/album\"");
			Assert.True(GameRun.Tap("Footer_Ranking"));
			GameRun.WaitFor(() => Host.LoadedScene == "Ranking", 20);
			WaitShown("WebViewManager/view \"https://localhost/web/ranking\"");
			Assert.True(GameRun.Tap("Footer_Help"));
			GameRun.WaitFor(() => Host.LoadedScene == "Help", 20);
			WaitShown("WebViewManager/view \"https://localhost/web/help\"");
		}

		/// <summary>
		/// Types the code and waits until txt_invite_id shows it before sending, so the sent value
		/// is the typed one.
		/// </summary>
		static void SendInviteCode(string code)
		{
			Open("Invite", "Invite");
			Send("InviteManager", "cbPushTextBox");
			Assert.True(Player.Program.Type("TextFieldWindow", code));
			GameRun.Wait(1);
			WaitShown("txt_invite_id \"" + code + "\"");
			Send("InviteManager", "cbPushSend");
		}

		[Fact]
		public void InviteCodeSentOpensPresents()
		{
			SendInviteCode("100001002");
			WaitShown("PopupText \"招待IDを登録しました。\\nプレゼントを受け取ってください。\"");
			Assert.True(GameRun.Tap("PopupOk"));
			GameRun.WaitFor(() => Host.LoadedScene == "Present", 20);
		}

		[Fact]
		public void InviteUnknownCodeShowsError()
		{
			// An unknown code leaves the player on the Invite scene.
			SendInviteCode("000000000");
			Ok("招待IDが正しくありません。");
			Assert.Equal("Invite", Host.LoadedScene);
		}

		[Fact]
		public void OptionsKept()
		{
			Open("Option", "Option");
			WaitShown("OptionManager/transfer_id \"user1001\"");
			// 音量をスライダーで変えて指を離す
			Assert.True(Player.Program.Slide("OptionManager/bgm_slider", 0.25f));
			// The slider value is saved at once; the default of 1 would come back if nothing had
			// been stored.
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("SoundManager_bgm_volume", 1f));
			Assert.True(GameRun.Tap("OptionManager/btn_snd_off"));
			GameRun.Wait(1);
			// Sound off is stored as 0 under SoundManager_enabled.
			Assert.Equal(0, PlayerPrefs.GetInt("SoundManager_enabled", 1));
			// 音を切るとスライダーは指を受けない
			Assert.False(Player.Program.Slide("OptionManager/bgm_slider", 0.5f));
			Assert.True(GameRun.Tap("OptionManager/btn_local_push_off"));
			GameRun.Wait(1);
			Ok("通知の設定は端末の設定画面から変更してください。");
			// Turning local push off clears isPushActive and only points the user to the device
			// settings.
			Assert.False(PushNotificationManager.isPushActive);
			Send("OptionManager", "cbCopyID");
			// Copying writes the transfer id shown on screen to PluginManager.clipboard.
			Assert.Equal("user1001", PluginManager.clipboard);
			// 開き直しても音は切れたまま
			Assert.True(GameRun.Tap("Footer_MyPage"));
			GameRun.WaitFor(() => Host.LoadedScene == "MyPage", 20);
			GameRun.Wait(1);
			Assert.True(GameRun.Tap("Footer_Option"));
			GameRun.WaitFor(() => Host.LoadedScene == "Option", 20);
			GameRun.Wait(1);
			// After a round trip through My Page, the saved off state is read back and the slider
			// shows 0.
			Assert.False(SoundManager.instance.is_sound_enabled);
			Assert.Equal(0f, Player.Program.Find("OptionManager/bgm_slider").GetComponent<UISlider>().Value);
		}

		[Fact]
		public void FavoritePlayersStatusShowsThatPlayer()
		{
			Open("Favorite", "Favorite");
			WaitShown("txt_user_name \"ミナ\"");
			// The third container opens the status screen of the player listed there.
			Assert.True(GameRun.Tap("favorite_container_prefab#3/sprite"));
			GameRun.WaitFor(() => Host.LoadedScene == "Status", 20);
			WaitShown("StatusInfo/txt_user_name \"ミナ\"");
			WaitShown("StatusInfo/txt_guild_name \"紅の旅団\"");
			// もうお気に入りにいるので追加ボタンは押せない
			Assert.Contains("StatusInfo/favorite_button [button off]", GameRun.Shown());
		}
	}
}
