// Stand-in for the Unity engine: art and its components. Textures, sprites, clips and materials are
// blank placeholders; renderers keep the values the scripts set and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 64;
		public int height { get; set; } = 64;
	}
	public class Texture2D : Texture
	{
	}
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture != null ? texture.name : "" };
		}
	}
	public class Material : Object
	{
		public Color color = Color.white;
	}
	public class PhysicsMaterial2D : Object
	{
		public float bounciness;
		public float friction = 0.4f;
	}
	public class TextAsset : Object
	{
		/// <summary>
		/// Always empty, whatever was loaded; Unity gives the asset's text.
		/// </summary>
		public string text { get { return ""; } }
	}
	public class AudioClip : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
		public Color[] colors { get; set; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material = new Material();
		/// <summary>
		/// Both properties share one object; Unity's material getter copies the shared material per
		/// renderer.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}
	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize;
		public float characterSize = 1f;
		public Color color = Color.white;
	}
	public class ParticleSystem : Component
	{
		public void Simulate(float t, bool withChildren, bool restart) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		[NonSerialized] bool playing;
		/// <summary>Nothing is heard: a clip "plays" until Stop (or forever, as no clip has a length).</summary>
		public bool isPlaying { get { return playing && clip != null; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	/// <summary>There is no Java VM here: an Android call is logged and does nothing.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) { Debug.Log("Android call " + className + "." + methodName + " skipped: no device"); }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class GUI
	{
		public static string TextField(Rect position, string text) { return text; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }
	public class AudioMixer : Object
	{
		readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
		/// <summary>
		/// Any path yields a group; Unity gives an empty array where nothing matches.
		/// </summary>
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			if (!groups.TryGetValue(subPath, out AudioMixerGroup g)) groups[subPath] = g = new AudioMixerGroup { name = subPath };
			return new[] { g };
		}
	}
}
