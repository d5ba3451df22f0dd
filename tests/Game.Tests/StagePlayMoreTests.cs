using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.StagePlayTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class StagePlayMoreTests
	{
		const string Info = "Canvas/InfoRoot/";

		/// <summary>Aims steps × 15 degrees aside (right when positive), then a tap shoots.</summary>
		static void Shot(Play p, int steps = 0)
		{
			if (steps != 0) p.Run(Enumerable.Range(1, Math.Abs(steps)).Select(i => "drag " + (360 + Math.Sign(steps) * 31 * i) + " 900").Prepend("touch 360 900").Append("release").ToArray());
			p.Run("touch 360 900", "release");
		}

		/// <summary>The shot's flight until no ball is left.</summary>
		static void Fly(Play p) { p.Until(() => !SceneGame.Instance.CheckIsShooting(), 40); }

		/// <summary>Shots until the bullets run out, then the failed screen's buttons.</summary>
		static void Fail(Play p)
		{
			for (int i = 0; i < 20 && p.Find("Canvas/FailedRoot") == null; i++) { Shot(p); Fly(p); }
			p.Run("wait 2.5");
		}

		/// <summary>Stage 1's keys in two shots (the second aimed at the far key), then the bonus and the result.</summary>
		static void Clear(Play p)
		{
			Shot(p);
			Fly(p);
			p.Run("touch 360 900", "drag 391 900", "drag 422 900", "drag 446 900", "release", "touch 360 900", "release");
			Assert.True(p.Until(() => p.Find("Canvas/ResultRoot/GoStageSelectButton") != null, 40));
		}

		static string Popup(Play p) { return p.Text("MainText"); }
		static Bullet Ball { get { return Object.FindObjectOfType<Bullet>(); } }
		static T Element<T>(Play p, string name) where T : Component { return Engine.SceneObjects().First(g => g.name == name).GetComponent<T>(); }
		static T Server<T>(Func<T> read) { lock (Play.Server) return read(); }
		static object Saved(string key) { return SaveData.LoadFileKey(SaveData.Type.User, key).data[key]; }

		[Fact]
		public void ATapWhileTheBallFliesStopsTimePlaysTheCutInAndTheSkillBlastsAKey()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				p.Run("touch 360 900", "release", "wait 0.1", "touch 360 900", "release", "wait 0.3");
				Vector3 at = Ball.transform.position;

				Assert.Equal(0f, Time.timeScale);
				Assert.NotNull(p.Find("Canvas/CutInRoot"));
				Assert.Equal(at, Ball.transform.position);
				Assert.True(p.Until(() => Time.timeScale == 1, 3));
				Assert.Null(p.Find("Canvas/CutInRoot"));
				Assert.Equal("1", p.Text(Info + "SkillRestCountText"));
				Assert.True(p.Until(() => p.Text(Info + "TargetCountText") == "2", 0.1f));
				Assert.True(Ball.transform.position.y > 3.5f);
			}
		}

		[Fact]
		public void DynamiteBlastsTheKeysAroundTheMarkerAndItsUseIsSavedAndReported()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				p.Run("tap " + Info + "DynamiteToggle", "touch 360 755", "release", "tap DynamiteIgnitionButton", "wait 1.2");

				Assert.Equal("1", p.Text(Info + "TargetCountText"));
				Assert.Equal("2", p.Text(Info + "DynamiteToggle/RestBg/RestNum"));
				Assert.Equal(SceneGame.STATE.PLAY_OPERATE, SceneGame.Instance.SceneState);
				Assert.Equal(1L, Saved("UserUseItemCountDynamite"));

				p.Run("tap " + Info + "DynamiteToggle", "touch 606 502", "release", "tap DynamiteIgnitionButton");
				Assert.True(p.Until(() => p.Find("Canvas/ResultRoot/GoStageSelectButton") != null, 30));
				Assert.Equal(1, Server(() => p.User.Items[5]));
			}
		}

		[Fact]
		public void AFlameBulletBurnsACrateItPassesAndItsUseIsSaved()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 7);
				GoStage(p, 7);
				p.Run("tap " + Info + "FlameBulletToggle");
				Shot(p, -3);
				Fly(p);
				p.Run("wait 0.1");

				Assert.False(Element<Transform>(p, "Crate").gameObject.activeSelf);
				Assert.Equal("2", p.Text(Info + "FlameBulletToggle/RestBg/RestNum"));
				Assert.Equal(1L, Saved("UserUseItemCountFlameBullet"));
			}
		}
	
		[Fact]
		public void AfterFailingGemsOrAnAdContinueWithMoreBullets()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.UnlockedCharacters.Add((int)CharacterData.Id.Nyuri));
				GoStage(p, 1, CharacterData.Id.Nyuri);
				Fail(p);
				p.Run("tap Canvas/FailedRoot/ContinueButton");
				Assert.Equal("金のつちくれを9個消費してコンティニューしますか？\r\n金のつちくれ所持数:50", Popup(p));
				p.Run("tap ButtonR", "wait 0.5");

				Assert.Equal("コンティニューしました。", Popup(p));
				Assert.Equal(41, Server(() => p.User.Gems));
				Assert.Equal("3", p.Text(Info + "BulletRestCountText"));
				Assert.Null(p.Find("Canvas/FailedRoot"));
				p.Run("tap ButtonC");
				Fail(p);
				p.Run("tap Canvas/FailedRoot/WatchAdMovieButton", "wait 0.1");
				Assert.Equal("1", p.Text(Info + "BulletRestCountText"));
				Assert.Equal(SceneGame.STATE.PLAY_OPERATE, SceneGame.Instance.SceneState);
			}
		}

		/// <summary>Too few gems here (the offer comes at once) or only on the server (it refuses with 800, then the offer).</summary>
		[Theory]
		[InlineData(5, "tap ButtonR")]
		[InlineData(9, "tap ButtonR", "wait 0.5", "tap ButtonC", "tap ButtonR")]
		public void WithTooFewGemsContinueOffersTheGemShop(int gems, params string[] taps)
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => { u.UnlockedCharacters.Add((int)CharacterData.Id.Nyuri); u.FreeGems = gems; });
				GoStage(p, 1, CharacterData.Id.Nyuri);
				Fail(p);
				lock (Play.Server) p.User.FreeGems = 0;
				p.Run("tap Canvas/FailedRoot/ContinueButton");
				p.Run(taps);

				Assert.NotNull(p.Find("Canvas/BuyGemListRoot"));
				Assert.Equal(SceneGame.STATE.FAILED, SceneGame.Instance.SceneState);
			}
		}

		[Fact]
		public void OneMoreFromTheResultStartsTheSameStageAgainWithoutTheBoosters()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1, items: true);
				Clear(p);
				p.Run("tap Canvas/ResultRoot/OneMoreSameStageButton");

				Assert.True(p.Until(() => p.Text(Info + "BulletRestCountText") == "10", 5));
				p.Run("wait 1");
				Assert.Equal("StageCommon", p.Scene);
				Assert.Equal("2", p.Text(Info + "SkillRestCountText"));
				Assert.Equal("3", p.Text(Info + "TargetCountText"));
				lock (Play.Server)
				{
					Assert.Equal(2, p.User.Stage(1).PlayCount);
					Assert.Equal(3, Play.Server.Hearts(p.User));
					Assert.Equal(2, p.User.Items[1]);
				}
			}
		}

		[Fact]
		public void OneMoreWithNoHeartsShowsTheServersMessageAndOffersARefill()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => { u.UnlockedCharacters.Add((int)CharacterData.Id.Nyuri); Play.Server.SetHearts(u, 1); });
				GoStage(p, 1, CharacterData.Id.Nyuri);
				Fail(p);
				p.Run("tap Canvas/FailedRoot/OneMoreSameStageButton", "wait 1.5");
				Assert.Equal("ハートが足りません。", Popup(p));
				p.Run("tap ButtonC");
				Assert.Equal("金のつちくれを10個消費してハートを全回復しますか？\r\n金のつちくれ所持数:50", Popup(p));
				p.Run("tap ButtonR", "wait 0.5");

				Assert.Equal("ハートを回復しました", Popup(p));
				Assert.Equal(5, Server(() => Play.Server.Hearts(p.User)));
				Assert.Equal(SceneGame.STATE.FAILED, SceneGame.Instance.SceneState);
			}
		}

		[Fact]
		public void TheResultsAdButtonPlaysTheAdAndCreditsAGem()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				Clear(p);
				p.Run("tap Canvas/ResultRoot/WatchResultAdMovieButton", "wait 0.5");

				Assert.Equal("金のつちくれを1個獲得しました。", Popup(p));
				Assert.Equal(51, Server(() => p.User.Gems));
				p.Run("tap ButtonC");
				Assert.Null(p.Find("Canvas/ResultRoot/WatchResultAdMovieButton"));
				Assert.Null(p.Find("Canvas/LoadingFilterRoot"));
			}
		}
	}
}
