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
	}
}
