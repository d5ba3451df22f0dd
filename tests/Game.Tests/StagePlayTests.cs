using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StagePlayTests
	{
		/// <summary>
		/// From stage select: the stage's button, the character (else the stage's own), the items, Go
		/// (game/start), then StageCommon (after the story before the stage, skipped, when there is
		/// one); the stage is ready when its fade-in is over.
		/// </summary>
		internal static void GoStage(Play p, int stage, CharacterData.Id? chara = null, bool items = false)
		{
			// The stage select needs about 1.5 s before the character select can take taps.
			p.Run("tap " + stage, "wait 1.5");
			// The chosen character must already be unlocked, so each caller adds it to
			// UnlockedCharacters first.
			if (chara != null) p.Run("tap CharacterButton", "tap " + chara);
			if (items) p.Run("tap BulletPlusToggle", "tap SkillPlusToggle", "tap TrophyPlusToggle");
			p.Run("tap GoStageButton");
			// The scene may pass through AdvScene first. Skipping it each time it shows lets the
			// same wait reach StageCommon within 20 s.
			Assert.True(p.Until(() => { if (p.Scene == "AdvScene") p.Run("tap SkipButton"); return p.Scene == "StageCommon"; }, 20));
			// The fade-in waited for here keeps the next touch from landing before the stage takes
			// input.
			p.Run("wait 2.5");
		}

		/// <summary>A quick tap on the play field, then the shot's flight until no ball is left.</summary>
		internal static void Shoot(Play p)
		{
			p.Run("touch 360 900", "release");
			Fly(p);
		}

		/// <summary>The shot's flight until no ball is left.</summary>
		internal static void Fly(Play p) { p.Until(() => !SceneGame.Instance.CheckIsShooting(), 40); }

		/// <summary>Shots until the bullets run out, then the failed screen's buttons.</summary>
		internal static void Fail(Play p)
		{
			// The loop ends on the failed screen or after 20 shots, so a stage that never fails
			// cannot loop forever.
			for (int i = 0; i < 20 && p.Find("Canvas/FailedRoot") == null; i++) Shoot(p);
			p.Run("wait 2.5");
		}

		internal static Image Image(Play p, string path) { return p.Find(path).GetComponent<Image>(); }

		[Fact]
		public void EnteringAStageShowsItsBulletsSkillsAndTargets()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.UnlockedCharacters.Add((int)CharacterData.Id.Kanade));
				GoStage(p, 1, CharacterData.Id.Kanade);

				Assert.Equal("StageCommon", p.Scene);
				Assert.Equal("12", p.Text("Canvas/InfoRoot/BulletRestCountText"));
				Assert.Equal("2", p.Text("Canvas/InfoRoot/SkillRestCountText"));
				Assert.Equal("3", p.Text("Canvas/InfoRoot/TargetCountText"));
				Assert.Equal("clear_target_type_1", Image(p, "Canvas/InfoRoot/ClearTargetTypeImage").sprite.name);
				Assert.Equal("Kanade", Image(p, "Canvas/InfoRoot/OperateCharacterImage").sprite.name);
			}
		}

		[Fact]
		public void DragsAimTheShooterAndATapShootsAlongTheGhostPath()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				// A 31 px drag right turns the shooter to 15 degrees. The 60 px drag down then
				// sets the gauge scale checked below.
				p.Run("touch 360 900", "drag 391 900", "release", "touch 360 900", "drag 360 960", "release");

				Transform root = p.Find("BulletShooterRoot").transform;
				Assert.Equal(15f, root.eulerAngles.z, 2);
				Assert.Equal(25.375f, root.Find("BulletShooterGaugeMask").localScale.y, 2);
				// The launch velocity points 15 degrees off straight down, at 210 × 0.02 = 4.2
				// units per second.
				Vector2 turret = root.Find("BulletShooterTurret").position, v = new Vector2(Mathf.Sin(15 * Mathf.PI / 180), -Mathf.Cos(15 * Mathf.PI / 180)) * 210 * 0.02f;
				foreach (GameObject ghost in Object.FindObjectOfType<GhostBulletCoordinator>().GhostBulletList)
				{
					float t = ghost.GetComponent<GhostBullet>().TimeLine;
					// Each ghost must sit on the free-fall path p = turret + v·t + (0, −4.903·t²),
					// with 4.903 being half of 9.806, to within 0.05.
					Assert.True((turret + v * t + new Vector2(0, -4.903f * t * t) - (Vector2)ghost.transform.position).magnitude < 0.05f);
				}

				p.Run("touch 360 900", "release");
				Rigidbody2D ball = Object.FindObjectOfType<Bullet>().MyRigidbody2D;
				// Only x is compared at once. By the next check, y has already picked up gravity.
				Assert.Equal(v.x, ball.velocity.x, 2);
				float y = ball.transform.position.y;
				p.Run("wait 0.1");
				Assert.Equal("9", p.Text("Canvas/InfoRoot/BulletRestCountText"));
				// After 0.1 s, gravity of about 9.8 lowers vy by about 0.98, so the 0.5 margin
				// leaves room for frame timing.
				Assert.True(ball.velocity.y < v.y - 0.5f && ball.transform.position.y < y);
			}
		}

		[Fact]
		public void AShotBreaksKeysScoresTheComboAndFillsTheBar()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				Shoot(p);

				// One default shot on stage 1 breaks two of the three keys (3 → 1 targets) for 800
				// points.
				Assert.Equal("800", p.Text("Canvas/InfoRoot/ScoreRoot/ScoreText"));
				Assert.Equal("1", p.Text("Canvas/InfoRoot/TargetCountText"));
				// The bar is 35 wide at zero and 335 at 3000 points, so 800 gives 800 / 3000 × 300
				// + 35 = 115.
				Assert.Equal(800f / 3000 * 300 + 35, p.Find("Canvas/InfoRoot/ScoreRoot/ScoreBarGaugeImage").GetComponent<RectTransform>().sizeDelta.x, 2);
				Assert.NotEqual(Color.white, Image(p, "Canvas/InfoRoot/ScoreRoot/EmblemBronzeSmallImage").color);
			}
		}

		[Fact]
		public void WhenTheBallIsGoneTheTurnEndsAndTheLastTargetStartsTheBeat()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				// At the start, with three targets left, the beat frame is off.
				Assert.False(p.Find("StageFrameBeat").GetComponent<SpriteRenderer>().enabled);
				Shoot(p);
				p.Run("wait 0.1");

				Assert.Equal(SceneGame.STATE.PLAY_OPERATE, SceneGame.Instance.SceneState);
				// After the first shot one target is left, and that is when the beat shows.
				Assert.True(p.Find("StageFrameBeat").GetComponent<SpriteRenderer>().enabled);
				// When the turn ends, BulletChecker is expected at (3.2, −1.8, 0).
				Assert.Equal(new Vector3(3.2f, -1.8f, 0), p.Find("BulletChecker").transform.position);
				// The ghost path is drawn again for the next aim.
				Assert.All(Object.FindObjectOfType<GhostBulletCoordinator>().GhostBulletList, g => Assert.True(g.GetComponent<SpriteRenderer>().enabled));
			}
		}

		[Fact]
		public void RunningOutOfBulletsWithTargetsLeftOpensTheFailedScreen()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.UnlockedCharacters.Add((int)CharacterData.Id.Nyuri));
				GoStage(p, 1, CharacterData.Id.Nyuri);
				Fail(p);

				Assert.Equal("0", p.Text("Canvas/InfoRoot/BulletRestCountText"));
				Assert.Equal(SceneGame.STATE.FAILED, SceneGame.Instance.SceneState);
				foreach (string button in new[] { "ContinueButton", "WatchAdMovieButton", "GiveUpButton", "OneMoreSameStageButton" })
					Assert.NotNull(p.Find("Canvas/FailedRoot/" + button));
				Assert.Equal("gem_continue_bullet", Image(p, "Canvas/FailedRoot/ContinueButtonIconImage").sprite.name);
			}
		}

		[Fact]
		public void ClearingTheLastTargetPlaysTheBonusThenTheResultAndFinishReportsIt()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				Shoot(p);
				// This aims further right than the default and shoots again, so the last key is
				// hit.
				p.Run("touch 360 900", "drag 391 900", "drag 422 900", "drag 446 900", "release", "touch 360 900", "release");
				// Hitting the last target drops timeScale to 0.2 for a slow-motion moment.
				Assert.True(p.Until(() => Time.timeScale == 0.2f, 3));
				Assert.True(p.Until(() => p.Text("Canvas/InfoRoot/TargetCountText") == "0", 3));
				Assert.Equal("1000", p.Text("Canvas/InfoRoot/ScoreRoot/ScoreText"));
				// 1000 points is where the bronze emblem turns white.
				Assert.Equal(Color.white, Image(p, "Canvas/InfoRoot/ScoreRoot/EmblemBronzeSmallImage").color);
				Assert.Equal(SceneGame.STATE.BONUS, SceneGame.Instance.SceneState);
				// The bonus stage holds seven Bonus slots.
				Assert.Equal(7, Object.FindObjectsOfType<StageElementCollidable>().Count(e => e.name.StartsWith("Bonus")));

				Assert.True(p.Until(() => p.Find("Canvas/ResultRoot/GoStageSelectButton") != null, 30));
				int score = int.Parse(p.Text("Canvas/InfoRoot/ScoreRoot/ScoreText"));
				SceneGame game = SceneGame.Instance;
				Assert.Equal(score.ToString(), p.Text("Canvas/ResultRoot/ScoreResultText"));
				Assert.Equal(Color.white, Image(p, "Canvas/ResultRoot/EmblemBronzeImage").color);
				// Silver is lit only when the final score reaches 2000.
				Assert.Equal(score >= 2000, Image(p, "Canvas/ResultRoot/EmblemSilverImage").color.Equals(Color.white));
				Assert.Equal(game.IsGetGolTrophy, p.Find("Canvas/ResultRoot/TrophyGoldImage") != null);
				Assert.Equal(game.IsGetBroTrophy, p.Find("Canvas/ResultRoot/TrophyBronzeImage") != null);
				Assert.Equal("ResultClear", Image(p, "Canvas/ResultRoot/ResultImage").sprite.name);
				Assert.Equal("Yuri_clear", Image(p, "Canvas/ResultRoot/CharacterImage").sprite.name);
				// User records are server state, so they are read under the same lock as every
				// other test here.
				lock (Play.Server)
				{
					StageRecord record = p.User.Stage(1);
					Assert.True(record.Clear);
					Assert.Equal(score, record.HighScore);
					Assert.Equal(game.IsGetGolTrophy, record.Gold);
					// Clearing stage 1 moves NextStageIdx on to 2.
					Assert.Equal(2, p.User.NextStageIdx);
				}

				p.Run("tap Canvas/ResultRoot/GoStageSelectButton", "wait 1.5");
				Assert.Equal("StageSelectScene", p.Scene);
			}
		}

		[Fact]
		public void AfterAStageWithAStoryNotClearedBeforeTheStoryPlays()
		{
			using (Play p = new Play())
			{
				// Stage 3 must be reachable. It has not been cleared before, so its clear is
				// followed by story part 2.
				p.AtStageSelect(u => u.NextStageIdx = 3);
				GoStage(p, 3);
				Shoot(p);
				Assert.True(p.Until(() => p.Find("Canvas/ResultRoot/GoStageSelectButton") != null, 30));
				p.Run("tap Canvas/ResultRoot/GoStageSelectButton", "wait 1.5");

				Assert.Equal("AdvScene", p.Scene);
				SceneStrideData data = GameObject.Find("SceneStrideData").GetComponent<SceneStrideData>();
				Assert.Equal(2, data.AdvPartId);
				Assert.Equal("StageSelectScene", data.NextSceneName);
			}
		}

		[Fact]
		public void PauseStopsTimeAndGivingUpReportsTheItemsUsed()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				// The flame bullet toggle is on before the shot, so giving up has one use to
				// report.
				p.Run("tap Canvas/InfoRoot/FlameBulletToggle", "touch 360 900", "release", "tap Canvas/InfoRoot/PauseButton");
				Transform ball = Object.FindObjectOfType<Bullet>().transform;
				Vector3 at = ball.position;
				p.Run("wait 1");

				Assert.Equal(0f, Time.timeScale);
				// With timeScale at 0, the ball must not move over the whole second.
				Assert.Equal(at, ball.position);
				Assert.Equal("B-1F", p.Text("Canvas/PauseMenuRoot/StageNumberText"));
				Assert.Equal("全てのカギを回収せよ", p.Text("Canvas/PauseMenuRoot/StageRuleText"));
				Assert.Equal("+スコア1000以上", p.Text("Canvas/PauseMenuRoot/StageSubRuleText"));
				p.Run("tap Canvas/PauseMenuRoot/ResumeButton", "wait 0.1");
				Assert.Null(p.Find("Canvas/PauseMenuRoot"));
				Assert.NotEqual(at, ball.position);

				p.Until(() => !SceneGame.Instance.CheckIsShooting(), 40);
				// Giving up waits for the ball to be gone, then for 0.2 s more. After that, the
				// pause button, give up, and the popup's right button.
				p.Run("wait 0.2", "tap Canvas/InfoRoot/PauseButton", "tap Canvas/PauseMenuRoot/GiveUpButton", "tap CanvasForPopup/PopupWindowRoot/PopupWindow/ButtonR");
				Assert.True(p.Until(() => p.Scene == "StageSelectScene", 5));
				lock (Play.Server) Assert.Equal(2, p.User.Items[4]);
				// Once the use has reached the server, the locally saved counter is 0 again.
				Assert.Equal(0, System.Convert.ToInt32(SaveData.LoadFileKey(SaveData.Type.User, "UserUseItemCountFlameBullet").data["UserUseItemCountFlameBullet"]));
			}
		}

		[Fact]
		public void StartItemsAddBulletsASkillAndFillTheBonusWithTrophies()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.UnlockedCharacters.Add((int)CharacterData.Id.Nyuri));
				GoStage(p, 1, CharacterData.Id.Nyuri, items: true);

				Assert.Equal("10", p.Text("Canvas/InfoRoot/BulletRestCountText"));
				Assert.Equal("3", p.Text("Canvas/InfoRoot/SkillRestCountText"));
				SceneGame.Instance.BonusGameStart();
				string[] slots = Object.FindObjectsOfType<StageElementCollidable>().Select(e => e.name).Where(n => n.StartsWith("Bonus")).ToArray();
				// The trophy item fills all seven bonus slots, 3 gold, 2 silver and 2 bronze,
				// leaving no blank one.
				Assert.Equal(new[] { 3, 2, 2, 0 }, new[] { "Gold", "Silver", "Bronze", "Blank" }.Select(t => slots.Count(n => n.StartsWith("Bonus" + t))));
			}
		}

		[Fact]
		public void ComboAddsTheGrowthOfSumTimesCountTimesTheKeyRate()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				ScoreManager score = ScoreManager.Instance;
				// Ten keys in one turn: the rate is x2 from the 5th key, x5 from the 10th, which also adds Key10.
				for (int i = 0; i < 10; i++) score.AddScore(new Score(Score.When.OnLostLife, Score.Type.Key));
				// The ten Key scores in one turn give 2000 × 10 × 5 + 50000 = 150000.
				Assert.Equal(2000 * 10 * 5 + 50000, score.CurrentScore);
				score.ResetTurn();
				score.AddScore(new Score(Score.When.OnLostLife, Score.Type.Normal));
				score.AddScore(new Score(Score.When.Other, Score.Type.Score));
				// ResetTurn leaves the x5 rate in place. So Normal adds 100 × 5 and the Score type
				// adds 10000: 160500.
				Assert.Equal(150000 + 100 * 5 + 10000, score.CurrentScore);
			}
		}

		[Fact]
		public void AResultBelowBronzeReportsTheItemsUsedInsteadOfFinishing()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect(u => u.NextStageIdx = 2);
				GoStage(p, 2);
				SceneGame game = SceneGame.Instance;
				game.UseFlameBulletCount = 1;
				game.UseDynamiteCount = 2;
				// With zero bullets and stage 2 not played, the result comes out below bronze.
				BulletManager.Instance.BulletRestCount = 0;
				game.BonusGameStart();
				Assert.True(p.Until(() => p.Find("Canvas/ResultRoot/GoStageSelectButton") != null, 20));

				Assert.Equal("ResultFailed", Image(p, "Canvas/ResultRoot/ResultImage").sprite.name);
				Assert.Equal("Otonashi_failed", Image(p, "Canvas/ResultRoot/CharacterImage").sprite.name);
				Assert.Equal(0, game.UseFlameBulletCount);
				Assert.Equal(0, game.UseDynamiteCount);
				lock (Play.Server)
				{
					// The flame bullet (1) and dynamite (2) counts are reported as used, leaving
					// items 4 and 5 at 2 and 1.
					Assert.Equal(new long[] { 2, 1 }, p.User.Items.Skip(4));
					Assert.False(p.User.Stage(2).Clear);
				}
			}
		}

		[Fact]
		public void OnlyAQuickStillTapShootsAndTheAimStopsAtItsLimit()
		{
			using (Play p = new Play())
			{
				p.AtStageSelect();
				GoStage(p, 1);
				// A 0.3 s hold shoots nothing, and neither does a 15 px move. Both are checked
				// before the aim test.
				p.Run("touch 360 900", "wait 0.3", "release", "touch 360 900", "drag 360 915", "release");
				Assert.False(SceneGame.Instance.CheckIsShooting());
				p.Run("touch 100 900", "drag 131 900", "drag 162 900", "drag 193 900", "drag 224 900", "drag 255 900", "drag 286 900", "release");
				// Six 31 px drags would give 90 degrees at 15 degrees per 31 px. The aim stops at
				// 80.6.
				Assert.Equal(80.6f, p.Find("BulletShooterRoot").transform.eulerAngles.z, 1);

				// A 5 px by 5 px move still counts as a tap and shoots.
				p.Run("touch 360 900", "drag 365 905", "release");
				Assert.True(SceneGame.Instance.CheckIsShooting());
			}
		}
	}
}
