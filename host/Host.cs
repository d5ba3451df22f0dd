using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Unity's part: registers the scene and prefab builders, loads StartScene and runs the frame loop
	/// between the player's typed commands.
	/// </summary>
	public static class Game
	{
		/// <summary>The full-screen panel a touch went down on: it gets the pointer up at release, as the event system sends it.</summary>
		static GameObject pressed;

		public static void Boot()
		{
			Engine.Reset();
			Scenes.Register();
			Engine.LoadSceneNow("StartScene", false);
			Engine.Step();
		}

		/// <summary>Runs one command line and returns what it prints.</summary>
		public static string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return "";
			string rest = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
				case "tap": return Tap(rest);
				case "type":
					string[] args = rest.Split(new[] { ' ' }, 2);
					GameObject field = FindTarget(args[0]);
					if (field == null || field.GetComponent<InputField>() == null) return "no input field " + args[0];
					field.GetComponent<InputField>().text = args.Length > 1 ? args[1] : "";
					Engine.Step();
					return "";
				case "touch":
					Input.Press(Point(rest));
					pressed = DrawOrder().LastOrDefault(g => g.GetComponent<Blocker>() != null);
					if (pressed != null) ExecuteEvents.Send<IPointerDownHandler>(pressed, (h, d) => h.OnPointerDown(d), new PointerEventData { position = Input.mousePosition });
					Engine.Step();
					return "";
				case "drag": Input.Move(Point(rest)); Engine.Step(); return "";
				case "release":
					Input.Release();
					if (pressed != null) ExecuteEvents.Send<IPointerUpHandler>(pressed, (h, d) => h.OnPointerUp(d), new PointerEventData { position = Input.mousePosition });
					pressed = null;
					Engine.Step();
					return "";
				case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return "";
				case "show": return Show();
				default: return "unknown command: " + words[0];
			}
		}

		static Vector2 Point(string text)
		{
			string[] xy = text.Split(' ');
			return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// An active object by path from a root (Canvas/MainRoot/StartButton) or by name; NAME#N in a
		/// name or path takes the N-th active object of that name (of a list's copies, say).
		/// </summary>
		public static GameObject FindTarget(string nameOrPath)
		{
			string[] parts = nameOrPath.Split('/');
			IEnumerable<GameObject> found = Pick(parts.Length == 1 ? Engine.SceneObjects() : Engine.Roots, parts[0]);
			foreach (string part in parts.Skip(1))
				found = Pick(found.SelectMany(g => Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject)), part);
			return found.FirstOrDefault();
		}

		static IEnumerable<GameObject> Pick(IEnumerable<GameObject> objects, string part)
		{
			int at = part.LastIndexOf('#');
			bool numbered = at > 0 && int.TryParse(part.Substring(at + 1), out int n);
			IEnumerable<GameObject> named = objects.Where(g => g.name == (numbered ? part.Substring(0, at) : part) && g.activeInHierarchy);
			return numbered ? named.Skip(int.Parse(part.Substring(at + 1)) - 1).Take(1) : named;
		}

		/// <summary>A player's tap: pointer down, up and click on the object, unless something lies over it.</summary>
		static string Tap(string nameOrPath)
		{
			GameObject target = FindTarget(nameOrPath);
			if (target == null) return "nothing active named " + nameOrPath;
			GameObject cover = Cover(target);
			if (cover != null) return "tap on " + nameOrPath + " blocked by " + PathOf(cover);
			ExecuteEvents.Tap(target, new Vector2(Screen.width / 2f, Screen.height / 2f));
			Engine.Step();
			return "";
		}

		/// <summary>The topmost active blocker drawn over the target, if any.</summary>
		public static GameObject Cover(GameObject target)
		{
			List<GameObject> order = DrawOrder();
			int at = order.IndexOf(target);
			for (int i = order.Count - 1; i > at; i--)
			{
				GameObject g = order[i];
				if (g.GetComponent<Blocker>() == null) continue;
				if (target.transform.IsChildOf(g.transform)) continue;
				return g;
			}
			return null;
		}

		/// <summary>Active UI objects from the bottom of the screen to the top: canvases by sorting order, then hierarchy order.</summary>
		static List<GameObject> DrawOrder()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in Engine.Roots.Where(r => r.activeInHierarchy).OrderBy(r => r.GetComponent<UnityEngine.Canvas>() != null ? r.GetComponent<UnityEngine.Canvas>().sortingOrder : int.MinValue))
				Walk(root, list);
			return list;
		}

		static void Walk(GameObject go, List<GameObject> list)
		{
			if (!go.activeInHierarchy) return;
			list.Add(go);
			for (int i = 0; i < go.transform.childCount; i++) Walk(go.transform.GetChild(i).gameObject, list);
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			return path;
		}

		/// <summary>The active objects of every scene and the texts they show.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[" + Engine.ActiveScene + "]");
			foreach (GameObject root in Engine.Roots) Show(root, 0, sb);
			return sb.ToString().TrimEnd();
		}

		static void Show(GameObject go, int depth, StringBuilder sb)
		{
			if (!go.activeInHierarchy) return;
			sb.Append(new string(' ', depth * 2)).Append(go.name);
			InputField field = go.GetComponent<InputField>();
			Text text = go.GetComponent<Text>();
			if (field != null) sb.Append(" [").Append(field.text).Append(']');
			else if (text != null && text.text != "") sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
			Image image = go.GetComponent<Image>();
			if (image != null && image.sprite != null) sb.Append(" <").Append(image.sprite.name).Append('>');
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null) sb.Append(toggle.isOn ? " (on)" : " (off)");
			sb.AppendLine();
			for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1, sb);
		}
	}
}
