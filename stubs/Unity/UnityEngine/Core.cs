// Stand-in for the Unity engine: Time, Input, Screen, Camera, Application, Debug, Resources,
// SceneManager and the attributes the scripts carry.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Advances only with frames here, not with wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		internal static float fixedAccumulator;
		static float levelLoadTime;

		internal static void Advance(float frame)
		{
			frameCount++;
			unscaledDeltaTime = frame;
			unscaledTime += frame;
			deltaTime = frame * timeScale;
			time += deltaTime;
		}
		internal static void LevelLoaded() { levelLoadTime = time; }
		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = fixedAccumulator = levelLoadTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public enum KeyCode { None = 0, Space = 32 }

	/// <summary>Mouse (one finger) and keys, set by the host between frames.</summary>
	public static class Input
	{
		static bool held, down, up;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		/// <summary>The host has no keyboard.</summary>
		public static bool GetKeyDown(KeyCode key) { return false; }

		public static void Press(Vector2 position) { mousePosition = position; held = true; down = true; }
		public static void Move(Vector2 position) { mousePosition = position; }
		public static void Release() { held = false; up = true; }
		internal static void EndFrame() { down = up = false; }
		internal static void Reset() { held = false; EndFrame(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 6.4f;
		public static Camera main
		{
			get { return Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Treats the camera as orthographic and unrotated: with size 6.4 and height 1280 a
			// pixel is 0.01 units, so (360, 640) maps to the camera's x and y.
			float unit = orthographicSize * 2f / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public static class Application
	{
		/// <summary>The save folder: the environment variable GAME_SAVE_DIR, else ./save.</summary>
		public static string persistentDataPath
		{
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save"); }
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
		public static string temporaryCachePath { get { return Path.GetTempPath().TrimEnd('/'); } }
		public static int targetFrameRate { get; set; } = 30;
		public static void LoadLevel(string name) { Engine.LoadScene(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.LoadScene(name, true); }
		public static event Action<string> UrlOpened;
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			UrlOpened?.Invoke(url);
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Where the log goes; the console unless the host or a test says otherwise.</summary>
		public static Action<LogType, string> Sink = (type, text) => Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
		public static void Log(object message) { Sink(LogType.Log, message?.ToString() ?? "Null"); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Sink(LogType.Warning, message?.ToString() ?? "Null"); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Sink(LogType.Error, message?.ToString() ?? "Null"); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Sink(LogType.Exception, exception.ToString()); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>Prefabs come from the host's builders; art of every kind is a blank placeholder.</summary>
		public static Object Load(string path, Type type)
		{
			GameObject prefab = Engine.LoadPrefab(path);
			if (prefab != null) return prefab;
			if (Engine.LoadAsset(path) is Object registered) return registered;
			if (type == null) type = TypeOfPath(path);
			if (type == null || type == typeof(GameObject) || !typeof(Object).IsAssignableFrom(type))
			{
				Debug.LogWarning("Resources.Load: nothing at " + path);
				return null;
			}
			// Each call makes a new object, where Unity returns the same loaded asset for repeated
			// loads of one path.
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = Path.GetFileName(path);
			return asset;
		}

		static Type TypeOfPath(string path)
		{
			if (path.StartsWith("Sprites/")) return typeof(Texture2D);
			if (path.StartsWith("Audios/MainAudioMixer")) return typeof(Audio.AudioMixer);
			if (path.StartsWith("Audios/")) return typeof(AudioClip);
			if (path.StartsWith("Physics2DMaterials/")) return typeof(PhysicsMaterial2D);
			if (path.StartsWith("materials/")) return typeof(Material);
			return null;
		}

		/// <summary>
		/// Nothing is unloaded; the operation is already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public abstract class PropertyAttribute : Attribute { }
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, false); }
	}
}
