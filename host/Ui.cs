using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// A full-screen panel that catches every touch under it (a filter, a touch guard, a modal
	/// panel's background): a tap on an object drawn below an active one is blocked.
	/// </summary>
	public class Blocker : MonoBehaviour { }

	/// <summary>Builds the objects a scene or prefab file would hold.</summary>
	public static class Ui
	{
		public static GameObject Go(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			go.SetActive(active);
			return go;
		}

		public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
		{
			T c = go.AddComponent<T>();
			set?.Invoke(c);
			return c;
		}

		public static GameObject Child(this GameObject parent, string name, bool active = true) { return Go(name, parent, active); }

		public static GameObject Camera()
		{
			GameObject cam = Go("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<UnityEngine.Camera>();
			return cam;
		}

		public static GameObject Canvas(string name = "Canvas", int sortingOrder = 0)
		{
			GameObject canvas = Go(name);
			canvas.AddComponent<RectTransform>();
			canvas.With<UnityEngine.Canvas>(c => c.sortingOrder = sortingOrder);
			canvas.AddComponent<GraphicRaycaster>();
			return canvas;
		}

		public static GameObject Rect(this GameObject parent, string name, bool active = true)
		{
			GameObject go = Go(name, parent, active);
			go.AddComponent<RectTransform>();
			return go;
		}

		public static Text Text(this GameObject parent, string name, string text = "", bool active = true)
		{
			return parent.Rect(name, active).With<Text>(t => t.text = text);
		}

		public static Image Image(this GameObject parent, string name, bool active = true)
		{
			return parent.Rect(name, active).With<Image>();
		}

		/// <summary>A full-screen panel that blocks touches to what lies under it.</summary>
		public static GameObject Panel(this GameObject parent, string name, bool active = true)
		{
			GameObject go = parent.Rect(name, active);
			go.AddComponent<Image>();
			go.AddComponent<Blocker>();
			return go;
		}

		/// <summary>A filter root with its BlackFilterPanel child, as the fade scripts expect.</summary>
		public static GameObject Filter<T>(this GameObject parent, string name, bool active) where T : Component
		{
			GameObject go = parent.Rect(name, active);
			go.AddComponent<T>();
			go.Panel("BlackFilterPanel").GetComponent<Image>().color = Color.black;
			return go;
		}

		/// <summary>A button whose onClick calls target.method (with a fixed argument when one is given).</summary>
		public static Button Button(this GameObject parent, string name, UnityEngine.Object target = null, string method = null, object argument = null, bool active = true, string label = "")
		{
			GameObject go = parent.Rect(name, active);
			go.AddComponent<Image>();
			Button b = go.AddComponent<Button>();
			if (label != null) go.Text("Text", label == "" ? name : label);
			if (target != null && argument != null) b.onClick.AddPersistentListener(target, method, argument);
			else if (target != null) b.onClick.AddPersistentListener(target, method);
			return b;
		}

		/// <summary>A button that carries a script of the game (a ButtonBase wires itself).</summary>
		public static T Button<T>(this GameObject parent, string name, bool active = true, Action<T> set = null) where T : Component
		{
			GameObject go = parent.Rect(name, active);
			go.AddComponent<Image>();
			go.AddComponent<Button>();
			go.Text("Text", name);
			return go.With(set);
		}

		public static InputField InputField(this GameObject parent, string name)
		{
			GameObject go = parent.Rect(name);
			go.AddComponent<Image>();
			Text text = go.Text("Text");
			return go.With<InputField>(f => f.textComponent = text);
		}

		public static Toggle Toggle(this GameObject parent, string name, UnityEngine.Object target = null, string method = null)
		{
			GameObject go = parent.Rect(name);
			go.AddComponent<Image>();
			Toggle t = go.AddComponent<Toggle>();
			go.Text("Label", name);
			if (target != null) t.onValueChanged.AddPersistentListener(target, method);
			return t;
		}
	}
}
