using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

namespace ZENVARIA
{
	/// <summary>
	/// 辞書をJSONファイルとして保存・読み込みするクラス.
	/// One file per name (name + ".json") in Application.persistentDataPath. Saved numbers come back
	/// as long (integers) or double, as MiniJSON reads them.
	/// </summary>
	public static class JsonSerializer
	{
		private static string FilePath (string name)
		{
			return Path.Combine (Application.persistentDataPath, name + ".json");
		}

		/// <summary>
		/// 保存する
		/// </summary>
		public static void Save (Dictionary<string, object> data, string name)
		{
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllText (FilePath (name), Json.Serialize (data));
		}

		/// <summary>
		/// 読み込む. ファイルが無い場合はnullを返す
		/// </summary>
		public static Dictionary<string, object> Load (string name)
		{
			string path = FilePath (name);
			if (!File.Exists (path)) {
				return null;
			}
			return Json.Deserialize (File.ReadAllText (path)) as Dictionary<string, object>;
		}
	}
}
