using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Game.Tests
{
	public class TitleFlowTests
	{
		const string TakeoverQuestion = "他のアカウントを引き継いで始めますか？";

		static Dictionary<string, object> UserSave() { return SaveData.LoadFile(SaveData.Type.User).data; }

		/// <summary>A first launch (no user save) with the server up: Start tapped.</summary>
		static Play FirstStart()
		{
			Play p = new Play();
			// Read only for the side effect of the `Play.Server` getter; the value is discarded.
			_ = Play.Server;
			p.Boot().Run("wait 2", "tap StartButton", "wait 1");
			return p;
		}

		/// <summary>A player whose account is on the server and in the save (with the extra save values): Start tapped.</summary>
		static Play SavedStart(params (string key, object value)[] extra)
		{
			Play p = new Play();
			lock (Play.Server) p.User = Play.Server.NewUser();
			Dictionary<string, object> save = new Dictionary<string, object> { { "UserUniqueId", p.User.Uuid }, { "UserDisplayId", p.User.UserId },
				{ "UserUseItemStageId", 1 }, { "UserUseItemCountFlameBullet", 0 }, { "UserUseItemCountDynamite", 0 } };
			// Extra values are set after the defaults, so a repeated key replaces the default.
			foreach (var (key, value) in extra) save[key] = value;
			SaveData.SaveBasic(save, SaveData.Type.User);
			p.Boot().Run("wait 2", "tap StartButton");
			return p;
		}

		[Fact]
		public void StartChecksMaintenanceThenAsksNewPlayerAboutTakeover()
		{
			using (Play p = new Play())
			{
				lock (Play.Server) Play.Server.Settings.Maintenance = true;
				p.Boot().Run("wait 2", "tap StartButton", "wait 1");
				Assert.Equal(Play.Server.Settings.MaintenanceMessage, p.Text("MainText"));
				// Maintenance is turned off before the dialog is closed, so the second Start gets
				// past the check.
				lock (Play.Server) Play.Server.Settings.Maintenance = false;
				p.Run("tap ButtonC", "wait 3", "tap StartButton", "wait 1");

				Assert.Equal("TitleScene", p.Scene);
				Assert.Equal(TakeoverQuestion, p.Text("MainText"));
				Assert.NotNull(p.Find("ButtonL"));
				Assert.NotNull(p.Find("ButtonR"));
			}
		}

		[Fact]
		public void NewAccountAgreesToTermsAndLogsIn()
		{
			using (Play p = FirstStart())
			{
				p.Run("tap ButtonL", "wait 1");
				Assert.NotNull(p.Find("Canvas/UserTermRoot"));
				p.Run("tap Canvas/UserTermRoot/YesButton");

				Assert.True(p.Until(() => p.Scene == "AdvScene", 10));
				Dictionary<string, object> save = UserSave();
				lock (Play.Server) Assert.Equal(Play.Server.ByUuid((string)save["UserUniqueId"]).UserId, save["UserDisplayId"]);
				// A new account has not finished the tutorial, so it goes on to the story.
				Assert.False(save.ContainsKey("UserTutorialEnd"));
			}
		}

		/// <summary>An account whose owner has set the takeover password pass1234 (the sending side).</summary>
		static User TakeoverOwner()
		{
			lock (Play.Server)
			{
				User owner = Play.Server.NewUser();
				owner.TakeoverPass = "pass1234";
				// The limit is one hour past the server's `Now`, so the password stays valid for
				// the whole test.
				owner.TakeoverLimit = Play.Server.Now + 3600;
				return owner;
			}
		}

		[Fact]
		public void TakeoverReceivesTheAccountAndReturnsToStart()
		{
			using (Play p = FirstStart())
			{
				User owner = TakeoverOwner();
				p.Run("tap ButtonR", "wait 1");
				Assert.Equal("AccountTakeoverScene", p.Scene);
				p.Run("type Canvas/TakeoverReceiveRoot/UserIdInputField " + owner.UserId, "type Canvas/TakeoverReceiveRoot/PasswordInputField pass1234", "tap TakeoverButton");

				Assert.Equal("引き継ぎに成功しました。 タイトルに戻ります。", p.Text("MainText"));
				Assert.Equal(owner.Uuid, UserSave()["UserUniqueId"]);
				p.Run("tap ButtonC", "wait 3");
				Assert.Equal("TitleScene", p.Scene);
				Assert.Equal("ID:" + owner.UserId, p.Text("Canvas/MainRoot/UserIdText"));
			}
		}

		[Fact]
		public void TakeoverRefusesEmptyFieldsAndWrongPassword()
		{
			using (Play p = FirstStart())
			{
				string id = TakeoverOwner().UserId;
				p.Run("tap ButtonR", "wait 1", "tap TakeoverButton");
				Assert.Equal("ユーザIDが入力されていません。", p.Text("MainText"));
				p.Run("tap ButtonC", "type Canvas/TakeoverReceiveRoot/UserIdInputField " + id, "tap TakeoverButton");
				Assert.Equal("引き継ぎパスワードが入力されていません。", p.Text("MainText"));
				p.Run("tap ButtonC", "type Canvas/TakeoverReceiveRoot/PasswordInputField wrong", "tap TakeoverButton");

				Assert.Equal("ユーザIDまたは引き継ぎパスワードが違います。", p.Text("MainText"));
				// A refused takeover must not write any user save.
				Assert.Equal(LoadResult.Type.NotFoundFile, SaveData.LoadFile(SaveData.Type.User).type);
				Assert.Equal("", p.Run("tap ButtonC", "tap CancelButton", "wait 3"));
				Assert.Equal("TitleScene", p.Scene);
			}
		}

		[Fact]
		public void LoginSettlesSavedItemUseAndLoadsTheGameData()
		{
			using (Play p = SavedStart(("UserUseItemCountFlameBullet", 2), ("UserUseItemCountDynamite", 1), ("UserTutorialEnd", "1")))
			{
				Assert.True(p.Until(() => p.Scene == "StageSelectScene", 10));
				int[] start = Play.Server.Settings.NewUserItems;
				lock (Play.Server)
				{
					// `NewUserItems` index 3 and 4 match `Items` index 4 and 5: if `start[3]` is
					// 5, two saved flame bullets leave `Items[4]` at 3.
					Assert.Equal(start[3] - 2, p.User.Items[4]);
					Assert.Equal(start[4] - 1, p.User.Items[5]);
				}
				Dictionary<string, object> save = UserSave();
				// Counts read back from the file come as long, so zero is compared as `0L`.
				Assert.Equal(0L, save["UserUseItemCountFlameBullet"]);
				Assert.Equal(0L, save["UserUseItemCountDynamite"]);
				Assert.Equal(start[3] - 2, InfoManager.Instance.UserInfo.itemFlameBulletCount);
				Assert.Equal(8, InfoManager.Instance.GetStageInfo(8).stageNumber);
			}
		}

		/// <summary>The story of a player who has not finished the tutorial, its label started.</summary>
		static Play AtStory()
		{
			Play p = SavedStart();
			Assert.True(p.Until(() => p.Scene == "AdvScene", 10));
			// Waits until the story label has started before it is checked.
			p.Run("wait 2.5");
			return p;
		}

		[Fact]
		public void StoryPlaysItsPartAndSkipGoesToTheNextScene()
		{
			using (Play p = AtStory())
			{
				Assert.Equal("Scene0", p.Find("AdvEngine").GetComponent<Utage.AdvEngine>().CurrentLabel);
				p.Run("tap SkipButton");

				Assert.True(p.Until(() => p.Scene == "TutorialScene", 3));
			}
		}

		[Fact]
		public void TutorialPagesAndEndsAtStageSelect()
		{
			using (Play p = AtStory())
			{
				p.Run("tap SkipButton", "wait 5");
				Assert.Null(p.Find("PrevButton"));
				// Three Next taps reach the last of the four pages, where Next is hidden.
				p.Run("tap NextButton", "tap NextButton", "tap NextButton");
				Assert.Null(p.Find("NextButton"));
				p.Run("tap PrevButton");
				Assert.NotNull(p.Find("NextButton"));
				p.Run("tap GoStageButton");

				Assert.True(p.Until(() => p.Scene == "StageSelectScene", 3));
				Assert.Equal("1", UserSave()["UserTutorialEnd"]);
			}
		}

		[Fact]
		public void ServerOutOfReachShowsTheErrorAndTheTitleStaysUsable()
		{
			using (Play p = new Play())
			{
				try
				{
					_ = Play.Server;
					// Every request is sent through a proxy on loopback port 1, where nothing is
					// expected to listen, so the connection fails.
					Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
					p.Boot().Run("wait 2", "tap StartButton", "wait 1");
					Assert.Equal("通信エラーが発生しました。", p.Text("MainText"));
					// The loading filter must be gone after the error, or the title could not be
					// tapped again.
					Assert.Null(p.Find("Canvas/LoadingFilterRoot"));
				}
				finally { _ = Play.Server; }
				p.Run("tap ButtonC", "wait 3", "tap StartButton", "wait 1");

				Assert.Equal(TakeoverQuestion, p.Text("MainText"));
			}
		}

		[Fact]
		public void UnreadableOrIncompleteReplyShowsAnErrorInsteadOfGoingOn()
		{
			(int status, string body) reply = (502, "<html>Bad Gateway</html>");
			WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
			// Port 0 lets the OS pick a free port; the actual address is only known from
			// `proxy.Urls` after `Start`.
			builder.WebHost.UseUrls("http://127.0.0.1:0");
			using (WebApplication proxy = builder.Build())
			using (Play p = new Play())
			{
				// The handler reads the captured local `reply` on each request, so reassigning it
				// later changes what the running proxy sends back.
				proxy.Run(ctx => { ctx.Response.StatusCode = reply.status; return ctx.Response.WriteAsync(reply.body); });
				proxy.Start();
				try
				{
					Environment.SetEnvironmentVariable("http_proxy", proxy.Urls.First());
					p.Boot().Run("wait 2", "tap StartButton", "wait 1");
					Assert.Equal("予期せぬ例外が発生しました。", p.Text("MainText"));
					// The reply is well encoded and says ok but has empty contents, and it must
					// still be reported as an error.
					reply = (200, Codec.EncodeResponse("{\"status\":\"ok\",\"contents\":{}}"));
					p.Run("tap ButtonC", "wait 3", "tap StartButton", "wait 1");

					Assert.Equal("予期せぬ例外が発生しました。", p.Text("MainText"));
				}
				finally { _ = Play.Server; }
			}
		}
	}
}
