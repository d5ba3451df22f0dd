using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Starts the game at StartScene and reads the player's commands from standard input, one a line:
	/// tap NAME|PATH, type PATH TEXT, touch X Y, drag X Y, release, wait SECONDS, show, quit.
	/// Settings: GAME_SAVE_DIR (the save folder), http_proxy (the game server stand-in).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Game.Boot();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit") break;
				Console.WriteLine("> " + line);
				string output = Game.Execute(line);
				if (output != "") Console.WriteLine(output);
			}
			return 0;
		}
	}
}
