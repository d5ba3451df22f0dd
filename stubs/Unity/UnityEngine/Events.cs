// Stand-in for the Unity engine: UnityEngine.Events. A UnityEvent holds runtime listeners (added by
// code) and persistent calls (what a scene file wires: a target object, a method name and an optional
// fixed argument); Instantiate copies only the persistent calls, pointed at the copied objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[Serializable]
		internal class PersistentCall
		{
			public Object target;
			public string method;
			public object argument;
			public bool hasArgument;
		}

		[SerializeField] internal List<PersistentCall> persistent = new List<PersistentCall>();

		/// <summary>What a scene file wires in the inspector: target.method(), or target.method(argument).</summary>
		public void AddPersistentListener(Object target, string methodName)
		{
			persistent.Add(new PersistentCall { target = target, method = methodName });
		}
		public void AddPersistentListener(Object target, string methodName, object argument)
		{
			persistent.Add(new PersistentCall { target = target, method = methodName, argument = argument, hasArgument = true });
		}

		internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (PersistentCall p in persistent)
				copy.persistent.Add(new PersistentCall { target = map.TryGetValue(p.target, out Object t) ? t : p.target, method = p.method, argument = p.argument, hasArgument = p.hasArgument });
			return copy;
		}

		protected void InvokePersistent(object[] dynamicArgs)
		{
			foreach (PersistentCall p in persistent.ToList())
			{
				if (p.target == null) continue;
				if (p.hasArgument) Engine.Call(p.target, p.method, p.argument);
				else Engine.Call(p.target, p.method, dynamicArgs);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (UnityAction a in listeners.ToList()) a();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> a in listeners.ToList()) a(arg0);
		}
	}
}
