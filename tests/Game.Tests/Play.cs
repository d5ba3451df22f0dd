using System;
using System.IO;
using System.Linq;
using System.Reflection;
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

		public Play()
		{
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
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

		/// <summary>Runs the commands; returns what they printed (a refused tap says so).</summary>
		public string Run(params string[] lines)
		{
			return string.Join("\n", lines.Select(Host.Game.Execute).Where(o => o != ""));
		}

		public GameObject Find(string path) { return Host.Game.FindTarget(path); }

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
