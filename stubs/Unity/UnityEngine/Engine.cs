// Stand-in for the Unity engine's player loop: object registry, the MonoBehaviour messages found by
// name, coroutines, Invoke, Instantiate and Destroy, and scene loading by name through builders that
// the host registers. One frame is Engine.Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The unscaled length of one frame (the game asks for 30 frames a second).</summary>
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<(string name, bool additive)> pendingLoads = new List<(string, bool)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
		static int loading, buildingAsset, sceneCounter;

		/// <summary>Name of the last scene loaded without the additive flag.</summary>
		public static string ActiveScene { get; private set; } = "";
		/// <summary>Hooks run at the end of each fixed step (the 2D physics).</summary>
		public static event Action<float> FixedStep;

		// ---- registration (the host) ----
		public static void RegisterScene(string name, Action build) { scenes[name] = (scenes.Count, build); }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }
		/// <summary>An asset other than a prefab that Resources.Load gives by path (data the game needs, such as a physics material's values).</summary>
		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }
		internal static Object LoadAsset(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }

		/// <summary>Destroys every object and forgets the frame state, so that a new run starts clean.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToList()) DestroyNow(go);
			roots.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear(); pendingLoads.Clear();
			prefabs.Clear();
			loading = buildingAsset = 0;
			ActiveScene = "";
			Time.Reset();
			Input.Reset();
		}

		internal static void Register(GameObject go)
		{
			if (buildingAsset > 0) { go.isAsset = true; return; }
			go.scene = sceneCounter;
			roots.Add(go);
		}
		internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject r in roots.ToList())
				foreach (Transform t in r.transform.SelfAndDescendants())
					if (!t.gameObject.destroyed) yield return t.gameObject;
		}
		public static IEnumerable<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToList(); } }

		// ---- lifecycle ----
		internal static void ComponentAdded(Component c)
		{
			if (c is Behaviour b && !b.gameObject.isAsset) behaviours.Add(b);
			if (loading == 0 && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!(c is Behaviour b) || c.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.isEnabled && !b.onEnableCalled && b.gameObject.activeInHierarchy)
			{
				b.onEnableCalled = true;
				Call(b, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			if (loading > 0 || go.isAsset) return;
			if (!go.activeInHierarchy) return;
			go.activated = true;
			foreach (Component c in go.components.ToList())
			{
				if (!go.activeInHierarchy) return;
				Wake(c);
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.active) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.active) Deactivate(child.gameObject);
			foreach (Component c in go.components.ToList())
			{
				if (c is Behaviour b && b.onEnableCalled)
				{
					b.onEnableCalled = false;
					Call(b, "OnDisable");
				}
				if (c is MonoBehaviour m) foreach (Coroutine co in m.coroutines.ToList()) StopCoroutine(co);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.gameObject.activeInHierarchy) return;
			if (b.isEnabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
			else if (!b.isEnabled && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
		}

		// ---- messages ----
		internal static MethodInfo FindMessage(Type type, string name, int args)
		{
			if (messageCache.TryGetValue((type, name, args), out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethod);
			messageCache[(type, name, args)] = found;
			return found;
		}

		/// <summary>Calls a message by name, as the engine does: an exception is logged, not thrown.</summary>
		public static object Call(object target, string name, params object[] args)
		{
			MethodInfo m = FindMessage(target.GetType(), name, args.Length);
			if (m == null && args.Length == 1) { m = FindMessage(target.GetType(), name, 0); args = new object[0]; }
			if (m == null) return null;
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator e && target is MonoBehaviour mb && (name == "Start" || name == "OnCollisionEnter2D" || name.StartsWith("OnTrigger")))
					StartCoroutine(mb, e);
				return result;
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (ArgumentException ex) { Debug.LogError("Failed to call " + name + " on " + target.GetType().Name + ": " + ex.Message); }
			return null;
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasArg)
		{
			if (!go.activeInHierarchy) return;
			// When no component has the method, this stub does nothing. Unity's SendMessage, with
			// its default options, logs that the message has no receiver.
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = hasArg ? FindMessage(mb.GetType(), name, 1) : null;
				if (m != null)
				{
					Type p = m.GetParameters()[0].ParameterType;
					if (value != null && !p.IsInstanceOfType(value))
					{
						Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the argument is a " + value.GetType().Name + ", the function takes a " + p.Name);
						continue;
					}
					try { m.Invoke(mb, new[] { value }); }
					catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
					continue;
				}
				if (FindMessage(mb.GetType(), name, 0) != null) Call(mb, name);
			}
		}

		static void Broadcast(string name, params object[] args)
		{
			foreach (Behaviour b in behaviours.ToList())
			{
				if (b.destroyed || !b.isEnabled || !b.started && name != "OnLevelWasLoaded" || !b.gameObject.activeInHierarchy) continue;
				Call(b, name, args);
			}
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			owner.coroutines.Add(co);
			routines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.done = true;
			co.owner.coroutines.Remove(co);
			routines.Remove(co);
		}

		static void Advance(Coroutine co)
		{
			while (co.stack.Count > 0 && !co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); break; }
				if (co.done) return;
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waiting = y;
				co.waitFrame = Time.frameCount;
				co.waitUntil = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
				return;
			}
			StopCoroutine(co);
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waiting)
			{
				case WaitForSeconds _: return Time.time >= co.waitUntil;
				case Coroutine other: return other.done;
				case WWW www: return www.isDone;
				default: return co.waitFrame < Time.frameCount;
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay) { invokes.Add((target, method, Time.time + delay)); }

		// ---- objects ----
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject r in roots.ToList())
				{
					if (r.destroyed || r.name != parts[0] || !r.activeInHierarchy) continue;
					Transform t = r.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal static IEnumerable<Object> FindObjectsOfType(Type type)
		{
			if (type == typeof(GameObject) || type.IsSubclassOf(typeof(GameObject)))
				return SceneObjects().Where(g => g.activeInHierarchy).Cast<Object>().ToList();
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			int wasLoading = loading;
			loading++;
			GameObject clone;
			try
			{
				clone = CloneTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component c) Serialization.CopyFields(c, (Component)pair.Value, map);
			}
			finally { loading--; }
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position ?? source.transform.position;
			clone.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (Component c in map.Values.OfType<Component>()) ComponentAdded(c);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, parent == null);
			go.active = source.active;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			if (source.transform is RectTransform) go.ReplaceTransform(new RectTransform());
			if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); go.scene = parent.gameObject.scene; }
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
				map[c] = go.AddComponentInternal(c.GetType());
			foreach (Transform child in source.transform.children.Where(t => !t.destroyed))
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			destroyQueue.Add((obj, Time.time + delay));
		}

		/// <summary>Destroys an object and its children at once, with OnDisable and OnDestroy.</summary>
		public static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList()) Dispose(t.gameObject);
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform here destroys its whole GameObject. Unity refuses to
				// destroy a Transform and logs an error instead.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DisposeComponent(c, true);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Dispose(GameObject go)
		{
			foreach (Component c in go.components.ToList()) DisposeComponent(c, false);
			go.destroyed = true;
		}

		static void DisposeComponent(Component c, bool single)
		{
			if (c.destroyed) return;
			if (c is Behaviour b)
			{
				if (single && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
				behaviours.Remove(b);
			}
			if (c is MonoBehaviour m)
			{
				foreach (Coroutine co in m.coroutines.ToList()) StopCoroutine(co);
				invokes.RemoveAll(i => i.target == m);
			}
			c.destroyed = true;
		}

		// ---- scenes and prefabs ----
		public static void LoadScene(string name, bool additive) { pendingLoads.Add((name, additive)); }

		/// <summary>Loads a scene now: the host's first scene, and every load requested during a frame.</summary>
		public static void LoadSceneNow(string name, bool additive)
		{
			if (!scenes.TryGetValue(name, out var scene)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			if (!additive)
			{
				foreach (GameObject go in roots.ToList())
					if (!go.dontDestroy) DestroyNow(go);
				destroyQueue.RemoveAll(d => d.target == null);
				ActiveScene = name;
				Time.LevelLoaded();
			}
			sceneCounter++;
			int first = roots.Count;
			loading++;
			try { scene.build(); }
			finally { loading--; }
			foreach (GameObject go in roots.Skip(first).ToList()) if (go.active) Activate(go);
			Debug.Log("Loaded scene " + name);
			Broadcast("OnLevelWasLoaded", scene.index);
		}

		public static GameObject LoadPrefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject cached) && cached != null) return cached;
			if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
			buildingAsset++;
			loading++;
			try
			{
				GameObject root = build();
				foreach (Transform t in root.transform.SelfAndDescendants()) t.gameObject.isAsset = true;
				roots.Remove(root);
				behaviours.RemoveAll(b => b.gameObject.isAsset);
				prefabs[path] = root;
				return root;
			}
			finally { buildingAsset--; loading--; }
		}

		// ---- the frame ----
		/// <summary>Runs one frame: Start, FixedUpdate and physics, Update, coroutines, Invoke, LateUpdate, scene loads, Destroy.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			WWW.WaitPending();
			RunStarts();
			Time.fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && Time.fixedAccumulator >= Time.fixedDeltaTime)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				FixedStep?.Invoke(Time.fixedDeltaTime);
			}
			RunStarts();
			Broadcast("Update");
			foreach (Coroutine co in routines.ToList())
				if (!co.done && co.owner.gameObject != null && Ready(co)) Advance(co);
			foreach (var inv in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(inv);
				// An Invoke naming a method that does not exist does nothing here. Unity logs that
				// the method couldn't be called.
				if (inv.target != null) Call(inv.target, inv.method);
			}
			Broadcast("LateUpdate");
			while (pendingLoads.Count > 0)
			{
				var load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				LoadSceneNow(load.name, load.additive);
			}
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.target);
			}
			Input.EndFrame();
		}

		static void RunStarts()
		{
			foreach (Behaviour b in behaviours.ToList())
			{
				if (b.started || b.destroyed || !b.awoken || !b.isEnabled || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Call(b, "Start");
			}
		}

		/// <summary>Runs frames for the given game time (unscaled).</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Step();
		}
	}
}
