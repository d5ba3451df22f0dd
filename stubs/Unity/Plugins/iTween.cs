// Stand-in for the iTween animation plug-in: each tween is a component on its object that runs over
// game time and calls its onupdate and oncomplete handlers by name with SendMessage.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, punch }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Rotate, Scale, Shake, Value }

	Kind kind;
	Hashtable args;
	Vector3 from, to, origin;
	float floatFrom, floatTo, time = 1f, elapsed;
	bool isFloat, islocal, forward = true, ignoreTimeScale;
	EaseType ease = EaseType.easeOutCubic;
	LoopType loop = LoopType.none;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		// An odd trailing argument is dropped here; iTween instead logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, Hash("scale", scale, "time", time), false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, Hash("scale", scale, "time", time), true); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, true); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, Kind.Shake, args, false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args, false); }

	/// <summary>Stops every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) DestroyImmediate(t);
	}

	static void Launch(GameObject target, Kind kind, Hashtable raw, bool reverse)
	{
		if (target == null) return;
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry e in raw) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		foreach (iTween old in target.GetComponents<iTween>().Where(t => t.kind == kind)) DestroyImmediate(old);
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(kind, args, reverse);
	}

	void Setup(Kind kind, Hashtable args, bool reverse)
	{
		this.kind = kind;
		this.args = args;
		// delay and speed are ignored: a tween starts at once and lasts time seconds, unlike
		// iTween.
		if (args["time"] != null) time = Convert.ToSingle(args["time"]);
		// easeOutCubic is the fallback here; iTween's own default is easeOutExpo.
		if (args["easetype"] is EaseType e) ease = e; else ease = EaseType.easeOutCubic;
		if (args["looptype"] is LoopType l) loop = l;
		islocal = args["islocal"] is bool b && b;
		ignoreTimeScale = args["ignoretimescale"] is bool i && i;
		Transform t = transform;
		switch (kind)
		{
			case Kind.Move: from = islocal ? t.localPosition : t.position; break;
			case Kind.Rotate: from = islocal ? t.localEulerAngles : t.eulerAngles; break;
			case Kind.Scale: from = t.localScale; break;
			case Kind.Shake: from = origin = islocal ? t.localPosition : t.position; break;
		}
		to = Target(from);
		if (kind == Kind.Rotate) to = new Vector3(Closest(from.x, to.x), Closest(from.y, to.y), Closest(from.z, to.z));
		if (kind == Kind.Value)
		{
			isFloat = !(args["from"] is Vector3) && !(args["from"] is Vector2);
			if (isFloat) { floatFrom = Convert.ToSingle(args["from"]); floatTo = Convert.ToSingle(args["to"]); }
			else { from = ToVector3(args["from"]); to = ToVector3(args["to"]); }
		}
		if (reverse) { Vector3 f = from; from = to; to = f; }
		Apply(0f);
	}

	Vector3 Target(Vector3 current)
	{
		string whole = kind == Kind.Move ? "position" : kind == Kind.Rotate ? "rotation" : kind == Kind.Scale ? "scale" : "amount";
		Vector3 v = args[whole] != null ? ToVector3(args[whole]) : (kind == Kind.Shake ? Vector3.zero : current);
		if (args["x"] != null) v.x = Convert.ToSingle(args["x"]);
		if (args["y"] != null) v.y = Convert.ToSingle(args["y"]);
		if (args["z"] != null) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	static Vector3 ToVector3(object o) { return o is Vector2 v2 ? (Vector3)v2 : (Vector3)o; }
	static float Closest(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return from + d;
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(forward ? p : 1f - p);
		if (p < 1f) return;
		if (loop == LoopType.none)
		{
			if (kind == Kind.Shake) Set(origin);
			object target = args["oncompletetarget"] ?? gameObject;
			if (args["oncomplete"] is string complete) ((GameObject)target).SendMessage(complete, args["oncompleteparams"]);
			Destroy(this);
			enabled = false;
			return;
		}
		elapsed = 0f;
		if (loop == LoopType.pingPong) forward = !forward;
	}

	void Apply(float p)
	{
		float k = Ease(p);
		// Only ValueTo sends onupdate; iTween sends it for every kind.
		switch (kind)
		{
			case Kind.Move: Set(Vector3.LerpUnclamped(from, to, k)); break;
			case Kind.Rotate:
				Vector3 r = Vector3.LerpUnclamped(from, to, k);
				if (islocal) transform.localEulerAngles = r; else transform.eulerAngles = r;
				break;
			case Kind.Scale: transform.localScale = Vector3.LerpUnclamped(from, to, k); break;
			case Kind.Shake:
				float fade = 1f - p;
				Set(origin + new Vector3(to.x * UnityEngine.Random.Range(-1f, 1f), to.y * UnityEngine.Random.Range(-1f, 1f), to.z * UnityEngine.Random.Range(-1f, 1f)) * fade);
				break;
			case Kind.Value:
				if (!(args["onupdate"] is string update)) break;
				GameObject target = args["onupdatetarget"] as GameObject ?? gameObject;
				if (isFloat) target.SendMessage(update, floatFrom + (floatTo - floatFrom) * k);
				else target.SendMessage(update, Vector3.LerpUnclamped(from, to, k));
				break;
		}
	}

	void Set(Vector3 v) { if (islocal) transform.localPosition = v; else transform.position = v; }

	float Ease(float p)
	{
		switch (ease)
		{
			case EaseType.linear: return p;
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return p * (2f - p);
			case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeInOutCubic: return p < 0.5f ? 4f * p * p * p : 1f + 4f * (p - 1f) * (p - 1f) * (p - 1f);
			case EaseType.easeOutBounce: return Bounce(p);
			case EaseType.easeInBounce: return 1f - Bounce(1f - p);
			case EaseType.easeInOutBounce: return p < 0.5f ? (1f - Bounce(1f - 2f * p)) / 2f : (1f + Bounce(2f * p - 1f)) / 2f;
			// spring and punch fall through to cubic ease-out rather than their own curves.
			default: return 1f + (p - 1f) * (p - 1f) * (p - 1f);
		}
	}

	static float Bounce(float p)
	{
		if (p < 1f / 2.75f) return 7.5625f * p * p;
		if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
		if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
		p -= 2.625f / 2.75f;
		return 7.5625f * p * p + 0.984375f;
	}
}
