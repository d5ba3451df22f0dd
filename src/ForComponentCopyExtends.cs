/*
 * Copies the public and non-public instance properties and fields declared on a component's exact
 * runtime type from one instance onto another. AddCopyComponent adds a fresh component of that
 * type and passes it to GetCopyOf to fill it.
 */
using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// コンポーネントのコピーを行う拡張機能クラス
/// </summary>
public static class ForComponentCopyExtends
{
    public static T GetCopyOf <T>(this Component comp, T other) where T: Component
    {
        Type type=comp.GetType();
        if (type != other.GetType())
        {
            // Returns null when the runtime types differ, so members are copied only between
            // identical types.
            return null;
        }

        // DeclaredOnly limits the copy to members declared on that exact type; inherited members
        // are not copied.
        BindingFlags flags=BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default;
        PropertyInfo[] props=type.GetProperties(flags);
        foreach (var prop in props)
        {
            if (!prop.CanWrite)
            {
                continue;
            }
            // A property whose getter or setter throws is skipped, and the loop goes on with the
            // rest.
            try
            {
                prop.SetValue(comp, prop.GetValue(other,null),null);
            }
            catch 
            {
            }
        }

        FieldInfo[] fields=type.GetFields(flags);
        foreach (var field in fields)
        {
            field.SetValue(comp,field.GetValue(other));
        }

        return comp as T;
    }
    public static T AddCopyComponent  <T> (this GameObject go,T  toAdd) where T : Component
    {
        return go.AddComponent<T>().GetCopyOf(toAdd) as T;
    }
}
