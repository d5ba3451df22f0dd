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
			float z = p.Find("BulletShooterRoot").transform.eulerAngles.z;
			// The angle is brought into -180..180 and rounded to 15° steps. For example, z = 345
			// gives -1, so steps = 2 gives turn = 3 and drags to 391, 422, 453.
			int turn = steps - (int)Math.Round((z > 180 ? z - 360 : z) / 15);
			if (turn != 0) p.Run(Enumerable.Range(1, Math.Abs(turn)).Select(i => "drag " + (360 + Math.Sign(turn) * 31 * i) + " 900").Prepend("touch 360 900").Append("release").ToArray());
			p.Run("touch 360 900", "release");
		}


		/// <summary>Stage 1's keys in two shots (the second aimed at the far key), then the bonus and the result.</summary>
		static void Clear(Play p)
		{
			Shot(p);
			Fly(p);
			// The second shot is aimed with its own drags rather than Shot's steps of 31.
			p.Run("touch 360 900", "drag 391 900", "drag 422 900", "drag 446 900", "release", "touch 360 900", "release");
			Assert.True(p.Until(() => p.Find("Canvas/ResultRoot/GoStageSelectButton") != null, 40));
		}

		static Bullet Ball { get { return Object.FindObjectOfType<Bullet>(); } }
		/// <summary>The stage element of that name (at that place, when given), active or not.</summary>
		static GameObject Element(string name, float x = float.NaN, float y = 0)
		{
			// NaN x matches the name anywhere; a place must match within 0.01.
			return Engine.SceneObjects().First(g => g.name == name && (float.IsNaN(x) || ((Vector2)g.transform.position - new Vector2(x, y)).magnitude < 0.01f));
		}
		static object Saved(string key) { return SaveData.LoadFileKey(SaveData.Type.User, key).data[key]; }

		[Fact]
		public void ATapWhileTheBallFliesStopsTimePlaysTheCutInAndTheSkillBlastsAKey()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				// The second tap comes 0.1 s after the shot, while the ball is still flying.
				p.Run("touch 360 900", "release", "wait 0.1", "touch 360 900", "release", "wait 0.3");
				Vector3 at = Ball.transform.position;

				Assert.Equal(0f, Time.timeScale);
				Assert.NotNull(p.Find("Canvas/CutInRoot"));
				// With the time scale at 0, the ball does not move during the cut-in.
				Assert.Equal(at, Ball.transform.position);
				Assert.True(p.Until(() => Time.timeScale == 1, 3));
				Assert.Null(p.Find("Canvas/CutInRoot"));
				Assert.Equal("1", p.Text(Info + "SkillRestCountText"));
				Assert.True(p.Until(() => p.Text(Info + "TargetCountText") == "2", 0.1f));
				Assert.True(Ball.transform.position.y > 3.5f);
			}
		}

		[Fact]
		public void DynamiteBlastsTheKeysAroundTheMarkerAndItsUseIsSavedAndChargedOnce()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				p.Run("tap " + Info + "DynamiteToggle", "touch 360 755", "release", "tap DynamiteIgnitionButton", "wait 1.2");

				Assert.Equal("1", p.Text(Info + "TargetCountText"));
				Assert.Equal("2", p.Text(Info + "DynamiteToggle/RestBg/RestNum"));
				Assert.Equal(SceneGame.STATE.PLAY_OPERATE, SceneGame.Instance.SceneState);
				// The use is saved at once and counted until the stage is finished.
				Assert.Equal(1L, Saved("UserUseItemCountDynamite"));

				p.Run("tap " + Info + "DynamiteToggle", "touch 606 502", "release", "tap DynamiteIgnitionButton");
				Assert.True(p.Until(() => p.Find("Canvas/ResultRoot/GoStageSelectButton") != null, 30));
				// 3 owned minus the two blasts leaves 1 on the server, charged at the finish.
				Assert.Equal(1, Play.Read(() => p.User.Items[5]));
				// The finish charged the uses, so the saved count goes back to 0.
				Assert.Equal(0L, Saved("UserUseItemCountDynamite"));

				// Finish charged them: giving up the next play sends them no second time.
				p.Run("tap Canvas/ResultRoot/OneMoreSameStageButton", "wait 3", "tap " + Info + "PauseButton", "tap Canvas/PauseMenuRoot/GiveUpButton", "tap CanvasForPopup/PopupWindowRoot/PopupWindow/ButtonR");
				Assert.True(p.Until(() => p.Scene == "StageSelectScene", 5));
				Assert.Equal(1, Play.Read(() => p.User.Items[5]));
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
				// Three steps left aims at the crate.
				Shot(p, -3);
				Fly(p);
				p.Run("wait 0.1");

				Assert.False(Element("Crate").activeSelf);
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
				Assert.Equal("金のつちくれを9個消費してコンティニューしますか？\r\n金のつちくれ所持数:50", p.Popup);
				p.Run("tap ButtonR", "wait 0.5");

				Assert.Equal("コンティニューしました。", p.Popup);
				// 50 - 9 = 41.
				Assert.Equal(41, Play.Read(() => p.User.Gems));
				Assert.Equal("3", p.Text(Info + "BulletRestCountText"));
				Assert.Null(p.Find("Canvas/FailedRoot"));
				p.Run("tap ButtonC");
				Fail(p);
				// The ad gives 1 bullet, against 3 for gems.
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
				// The server now holds no gems. With 5 here, the offer comes at once. With 9, the
				// game asks, the server refuses, then the offer comes.
				lock (Play.Server) p.User.FreeGems = 0;
				p.Run("tap Canvas/FailedRoot/ContinueButton");
				p.Run(taps);

				Assert.NotNull(p.Find("Canvas/BuyGemListRoot"));
				// The play stays failed; nothing was continued.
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
					// Two plays took two of the 5 hearts, and the boosters were taken by the first
					// play only.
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
				// The first play takes the last heart, so none is left for one more.
				p.AtStageSelect(u => { u.UnlockedCharacters.Add((int)CharacterData.Id.Nyuri); Play.Server.SetHearts(u, 1); });
				GoStage(p, 1, CharacterData.Id.Nyuri);
				Fail(p);
				p.Run("tap Canvas/FailedRoot/OneMoreSameStageButton", "wait 1.5");
				Assert.Equal("ハートが足りません。", p.Popup);
				p.Run("tap ButtonC");
				Assert.Equal("金のつちくれを10個消費してハートを全回復しますか？\r\n金のつちくれ所持数:50", p.Popup);
				p.Run("tap ButtonR", "wait 0.5");

				Assert.Equal("ハートを回復しました", p.Popup);
				// Refilled to the full 5.
				Assert.Equal(5, Play.Read(() => Play.Server.Hearts(p.User)));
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

				Assert.Equal("金のつちくれを1個獲得しました。", p.Popup);
				// 50 + 1 = 51.
				Assert.Equal(51, Play.Read(() => p.User.Gems));
				p.Run("tap ButtonC");
				Assert.Null(p.Find("Canvas/ResultRoot/WatchResultAdMovieButton"));
				Assert.Null(p.Find("Canvas/LoadingFilterRoot"));
			}
		}
	
		[Fact]
		public void EachHitSwitchesALampAndTheStageClearsWhenAllAreOn()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 2);
				GoStage(p, 2);
				// Right, middle, then left: each hit turns on a lamp, and the third turns on the
				// last.
				Shot(p, 2);
				Fly(p);
				Assert.Equal("1", p.Text(Info + "TargetCountText"));
				Shot(p);
				Fly(p);
				Assert.Equal("2", p.Text(Info + "TargetCountText"));
				Shot(p, -2);

				Assert.True(p.Until(() => SceneGame.Instance.SceneState == SceneGame.STATE.BONUS, 3));
				Assert.Equal("0", p.Text(Info + "TargetCountText"));
			}
		}

		[Fact]
		public void ACapsuleFallsWhileAShotFliesAndIsRescuedAtTheDestroyLine()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 3);
				GoStage(p, 3);
				Rigidbody2D capsule = Element("Capsule").GetComponent<Rigidbody2D>();
				// The capsule is held in place until a shot flies.
				Assert.True(capsule.isKinematic);
				Shot(p);
				p.Run("wait 0.1");
				Assert.False(capsule.isKinematic);

				Assert.True(p.Until(() => SceneGame.Instance.SceneState == SceneGame.STATE.BONUS, 5));
				Assert.Equal("0", p.Text(Info + "TargetCountText"));
				Assert.True(ScoreManager.Instance.CurrentScore >= 100000);
			}
		}

		[Fact]
		public void APrisonTakesTwoHitsAndItsLastLifeSlowsTheBall()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 4);
				GoStage(p, 4);
				StageElementBase prison = Element("Prison").GetComponent<StageElementBase>();
				Shot(p);
				Assert.True(p.Until(() => prison.life == 1000, 2));
				// Half of the gauge is left, so with 1000 left the full life is 2000.
				Assert.Equal(0.5f, prison.transform.Find("LifeGauge(Clone)").localScale.x, 2);
				Assert.Equal("1", p.Text(Info + "TargetCountText"));
				// At the last life the time scale drops to 0.2.
				Assert.True(p.Until(() => Time.timeScale == 0.2f, 1));

				Assert.True(p.Until(() => SceneGame.Instance.SceneState == SceneGame.STATE.BONUS, 10));
				Assert.Equal(100000, ScoreManager.Instance.CurrentScore);
			}
		}

		[Fact]
		public void TheBossChangesPhaseAt7000And4000ThenFalls()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 5);
				GoStage(p, 5);
				GameObject boss = Element("Boss");
				Shot(p);
				Assert.True(p.Until(() => boss.transform.Find("Phase1").gameObject.activeSelf, 3));
				Assert.Equal(7000, boss.GetComponent<StageElementBase>().life);
				Assert.False(boss.transform.Find("Phase0").gameObject.activeSelf);
				p.Run("wait 0.1");
				Assert.False(SceneGame.Instance.CheckIsShooting());

				Shot(p);
				Assert.True(p.Until(() => boss.transform.Find("Phase2").gameObject.activeSelf, 3));
				Assert.Equal(5000, boss.GetComponent<StageElementBase>().life);
				Assert.Equal(new Color(1f, 0.2f, 0.2f), p.Find("StageBackground").GetComponent<SpriteRenderer>().color);
				// At most six more shots, stopping as soon as the bonus starts.
				for (int i = 0; i < 6 && SceneGame.Instance.SceneState != SceneGame.STATE.BONUS; i++)
				{
					p.Run("wait 0.2");
					Shot(p, 1);
					Fly(p);
				}
				Assert.Equal(SceneGame.STATE.BONUS, SceneGame.Instance.SceneState);
			}
		}

		[Fact]
		public void MusicStoppedAtOnceDuringACrossfadeLetsTheNextOnePlay()
		{
			using (Play p = new Play().Boot())
			{
				p.Run("wait 2");
				GameSound.PlayBGM(GameSound.BGM.Select);
				// Stopping in the middle of the crossfade must leave exactly one source playing,
				// the next track.
				SoundManager.Instance.StopBGMImmediately();
				GameSound.PlayBGM(GameSound.BGM.StageBoss);
				p.Run("wait 2");

				AudioSource playing = p.Find("BGM").GetComponents<AudioSource>().Single(s => s.isPlaying);
				Assert.Equal(GameSound.GetAudioClipName(GameSound.BGM.StageBoss), playing.clip.name);
			}
		}

		[Fact]
		public void ABonusZoneScoresFlatAndPickupsGiveABulletAndASkill()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 5);
				GoStage(p, 5);
				Shot(p);
				Assert.True(p.Until(() => ScoreManager.Instance.CurrentScore > 0, 1));
				// The bonus zone scores a flat 10000.
				Assert.Equal("10000", p.Text(Info + "ScoreRoot/ScoreText"));
				Fly(p);
				Shot(p, 2);
				Fly(p);
				Assert.Equal("11", p.Text(Info + "BulletRestCountText"));
				Shot(p, -2);
				Fly(p);
				Assert.Equal("3", p.Text(Info + "SkillRestCountText"));
			}
		}
	
		[Fact]
		public void ABumperKnocksTheBallAwaySlimeHoldsItAndAWarpZoneMovesIt()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 6);
				GoStage(p, 6);
				Shot(p);
				Assert.True(p.Until(() => Ball.MyRigidbody2D.velocity.y > 0, 2));
				// The bumper sends the ball away at 15.
				Assert.Equal(15f, Ball.MyRigidbody2D.velocity.magnitude, 0);
				Assert.Equal("100", p.Text(Info + "ScoreRoot/ScoreText"));
				Fly(p);

				Shot(p, 2);
				int bullets = BulletManager.Instance.BulletRestCount;
				Assert.True(p.Until(() => Ball.MyRigidbody2D.velocity == Vector2.zero, 2));
				Vector3 held = Ball.transform.position;
				p.Run("wait 2");
				Assert.Equal(held, Ball.transform.position);
				// Still for five seconds, the ball is taken back with its bullet.
				Assert.True(p.Until(() => !SceneGame.Instance.CheckIsShooting(), 6));
				// After five seconds held still, the ball is taken back and its bullet returned,
				// one more than before.
				Assert.Equal((bullets + 1).ToString(), p.Text(Info + "BulletRestCountText"));

				Shot(p, -2);
				Assert.True(p.Until(() => Ball.transform.position.x > 0, 2));
				// The warp zone puts the ball near (3.2, -1).
				Assert.True(((Vector2)Ball.transform.position - new Vector2(3.2f, -1)).magnitude < 0.5f);
			}
		}

		[Fact]
		public void AnAccelPanelSpeedsTheBallAndAChangeDirPanelSendsItItsWay()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 4);
				GoStage(p, 4);
				Shot(p, 2);
				Assert.True(p.Until(() => Ball.transform.position.y < 0.5f, 2));
				Assert.True(Ball.MyRigidbody2D.velocity.magnitude > 15);
				Fly(p);

				Shot(p, -2);
				Assert.True(p.Until(() => Ball.MyRigidbody2D.velocity.x > 0, 2));
				// The panel sends the ball right at 5, with almost no vertical speed.
				Assert.Equal(5f, Ball.MyRigidbody2D.velocity.x, 2);
				Assert.True(Math.Abs(Ball.MyRigidbody2D.velocity.y) < 1);
			}
		}

		[Fact]
		public void PartsTakeTheHitsFirstIceCracksThenGoesAndSlimeHoldsTheBall()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 7);
				GoStage(p, 7);
				GameObject ice = Element("Key", 0, 1), slimed = Element("Key", 2.04f, 1);
				Shot(p);
				Assert.True(p.Until(() => ice.GetComponent<PartIce>().iceState == PartIce.State.Crash, 2));
				// Cracked ice leaves the key with 1000 life; the ice part is removed, then the key
				// goes.
				Assert.Equal(1000, ice.GetComponent<StageElementBase>().life);
				Assert.True(p.Until(() => ice.GetComponent<PartIce>() == null, 2));
				Assert.True(ice.activeSelf);
				Assert.True(p.Until(() => !ice.activeSelf, 2));
				Fly(p);

				Shot(p, 2);
				Assert.True(p.Until(() => slimed.GetComponent<PartSlime>() == null, 2));
				// The slime part is used up and the ball is held, yet the key stays.
				Assert.True(Ball.MyRigidbody2D.velocity.magnitude < 0.5f);
				Assert.True(slimed.activeSelf);
			}
		}

		[Fact]
		public void AHideSwitchHidesTheShownAndShowsTheHiddenWhichStillCount()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 7);
				GoStage(p, 7);
				GameObject shown = Element("Key", -2.6f, -2.5f), hidden = Element("Key", -1.2f, -2.5f);
				Assert.False(hidden.activeSelf);
				Shot(p, -2);

				Assert.True(p.Until(() => !shown.activeSelf, 2));
				Assert.True(hidden.activeSelf);
				Assert.Equal(StageElementBase.State.Hide, shown.GetComponent<StageElementBase>().CurrentState);
				// The hidden key that is now shown still counts toward the 4 targets.
				Assert.Equal("4", p.Text(Info + "TargetCountText"));
			}
		}

		[Fact]
		public void TurnsCountDownAWallGoesAndTheTimeBombEndsTheGameUntilAContinueWindsItBack()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 7);
				GoStage(p, 7);
				TextMesh bomb = Element("TimeBomb").GetComponentInChildren<TextMesh>();
				Assert.Equal("4", bomb.text);
				for (int i = 0; i < 2; i++) { Shot(p, -3); Fly(p); }
				p.Run("wait 1.6");
				// Two turns take the bomb from 4 to 2.
				Assert.Equal("2", bomb.text);
				Assert.False(Element("Wall").activeSelf);
				for (int i = 0; i < 2; i++) { Shot(p, -3); Fly(p); }
				p.Run("wait 2");

				// Two more turns bring the bomb to 0, and the game ends as failed.
				Assert.Equal(SceneGame.STATE.FAILED, SceneGame.Instance.SceneState);
				Assert.Equal("gem_continue_bomb", Image(p, "Canvas/FailedRoot/ContinueButtonIconImage").sprite.name);
				string bullets = p.Text(Info + "BulletRestCountText");
				p.Run("tap Canvas/FailedRoot/ContinueButton", "tap ButtonR", "wait 0.5");
				// The continue winds the bomb back by one and leaves the bullets as they were.
				Assert.Equal("3", bomb.text);
				Assert.Equal(bullets, p.Text(Info + "BulletRestCountText"));
				Assert.Equal(SceneGame.STATE.PLAY_OPERATE, SceneGame.Instance.SceneState);
			}
		}
	}
}
