// Stand-in for the Unity engine: the field copy that Instantiate does. Only what Unity serializes is
// copied (public or [SerializeField] fields of serializable types); references to objects inside the
// copied hierarchy are pointed at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Serialization
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					object value = f.GetValue(from);
					if (TryClone(value, f.FieldType, map, out object copy)) f.SetValue(to, copy);
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) return false;
			if (f.DeclaringType.Assembly == engine) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static bool TryClone(object value, Type type, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null) return true;
			if (value is Object o) { copy = map.TryGetValue(o, out Object mapped) ? mapped : o; return true; }
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType) return true;
			if (value is UnityEventBase ev) { copy = ev.CopyPersistent(map); return true; }
			if (value is Array array)
			{
				Array a = Array.CreateInstance(vt.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					if (TryClone(array.GetValue(i), vt.GetElementType(), map, out object e)) a.SetValue(e, i);
				copy = a;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value)
					list.Add(TryClone(item, vt.GetGenericArguments()[0], map, out object e) ? e : null);
				copy = list;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && !(value is IDictionary))
			{
				object inst = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
				CopyFields(value, inst, map);
				copy = inst;
				return true;
			}
			// Not serialized by Unity: a copy keeps what its constructor gave it; the engine's own objects are shared.
			return vt.Assembly == engine;
		}
	}
}
