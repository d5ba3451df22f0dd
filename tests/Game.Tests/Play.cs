using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// One run of the game as a player starts it: a fresh save folder, the game's singletons as at a
	/// new launch, the host's scenes, and the player's commands.
	/// </summary>
	public sealed class Play : IDisposable
	{
		public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		/// <summary>The player's account on the server stand-in, once there is one (AtStageSelect).</summary>
		public User User;

		static Microsoft.AspNetCore.Builder.WebApplication server;

		/// <summary>The server stand-in, started once on a free loopback port, with settings.json's values and the real clock again.</summary>
		public static UserStore Server
		{
			get
			{
				if (server == null) server = GameServerApp.Start(0);
				Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + GameServerApp.Port);
				return GameServerApp.Store;
			}
		}

		public Play()
		{
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
			if (server != null)
				lock (Server)
				{
					Server.Settings = GameServer.Settings.Load();
					Server.Clock = () => DateTimeOffset.Now;
				}
			Engine.Reset();
			foreach (Type t in typeof(InfoManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				FieldInfo f = t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null && !f.IsInitOnly) f.SetValue(null, null);
			}
		}

		public Play Boot()
		{
			Host.Game.Boot();
			return this;
		}

		/// <summary>
		/// A player who has an account (made on the server, changed by setup) and has finished the
		/// tutorial: the title's Start logs in and the stage list arrives (with the server's news only
		/// when asked for).
		/// </summary>
		public Play AtStageSelect(Action<User> setup = null, bool news = false)
		{
			lock (Server)
			{
				if (!news) Server.Settings.Information.Clear();
				User = Server.NewUser();
				setup?.Invoke(User);
			}
			SaveData.SaveBasic(new System.Collections.Generic.Dictionary<string, object> {
				{ "UserUniqueId", User.Uuid }, { "UserDisplayId", User.UserId }, { "UserUseItemStageId", 1 },
				{ "UserUseItemCountFlameBullet", 0 }, { "UserUseItemCountDynamite", 0 }, { "UserTutorialEnd", "1" } }, SaveData.Type.User);
			Boot();
			Run("wait 2", "tap StartButton");
			Until(() => Scene == "StageSelectScene", 10);
			Run("wait 4");
			return this;
		}

		/// <summary>Lets game time pass until the condition holds (or the seconds run out).</summary>
		public bool Until(Func<bool> condition, float seconds)
		{
			for (float t = 0; t < seconds && !condition(); t += Engine.FrameTime) Engine.Step();
			return condition();
		}

		/// <summary>Runs the commands; returns what they printed (a refused tap says so).</summary>
		public string Run(params string[] lines)
		{
			return string.Join("\n", lines.Select(Host.Game.Execute).Where(o => o != ""));
		}

		public GameObject Find(string path) { return Host.Game.FindTarget(path); }

		/// <summary>The popup's text.</summary>
		public string Popup { get { return Text("MainText"); } }

		/// <summary>Reads the server's state under its lock.</summary>
		public static T Read<T>(Func<T> read) { lock (Server) return read(); }

		public string Text(string path)
		{
			GameObject go = Find(path);
			return go == null ? null : go.GetComponent<Text>().text;
		}

		public string Scene { get { return Engine.ActiveScene; } }

		public void Dispose()
		{
			Engine.Reset();
			if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
		}
	}
}
