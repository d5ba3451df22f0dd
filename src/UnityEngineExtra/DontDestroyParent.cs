/*
 * Keeps one parent object that survives a scene load and carries the objects registered under it.
 * Register and the extension methods make objects its children; after the next load the children
 * are detached into the new scene and the parent is destroyed. They are carried through one load
 * only, and the next Register call creates a fresh parent.
 */
using UnityEngine;

namespace UnityEngineExtra
{
	/// <summary>
	/// シーン間で保持したいオブジェクトを子供にして保持するためのクラス
	/// </summary>
	public class DontDestroyParent : MonoBehaviour
	{
		private static DontDestroyParent instance = null;

		private void Awake()
		{
			// The object that Instance resolves to is kept across loads; any other copy destroys
			// itself.
			if (this == Instance)
			{
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}

		private void OnLevelWasLoaded(int level)
		{
			// secondScene においては、DontDestroyParent は
			// 子オブジェクトをすべて他のオブジェクトに Detach してから
			// 自分を消すと良いと思う。

			transform.DetachChildren();
			// Clearing the static reference lets the next Instance call find or create a new
			// parent.
			DestroyImmediate(gameObject);
			instance = null;
		}

		/// <summary>
		/// Lookup order is the cached reference, then a scene search, then a newly created object.
		/// </summary>
		public static DontDestroyParent Instance
		{
			get
			{
				// もしもシーン内に DontDestroyParent が存在しないなら
				if (instance == null)
				{
					// Search search search ∩(・ω・)∩
					instance = FindObjectOfType<DontDestroyParent>();

					// 再確認してそれでもなかったら
					if (instance == null)
					{
						// 新しく作る
						var go = new GameObject("DontDestroyParent");
						// DontDestroyParent に変身
						instance = go.AddComponent<DontDestroyParent>();
					}

					// Editor comfortable
					instance.gameObject.hideFlags = HideFlags.NotEditable;
				}

				return instance;
			}
		}

		//////////////
		// 否必須メソッド
		//////////////

		public static void Register(GameObject obj)
		{
			// Becoming a child of the persistent object is what carries obj through the next load.
			obj.transform.parent = Instance.transform;
		}
		public static void Register(MonoBehaviour component)
		{
			Register(component.gameObject);
		}
	}
}


//////////////
// GameObject にメソッドを拡張
//////////////
static class DontDestroyParentEX
{
	/// <summary>
	/// Only target is registered; self only lets the call be written as an extension.
	/// </summary>
	public static void DontDestroyOnNextLoad(this GameObject self, GameObject target)
	{
		UnityEngineExtra.DontDestroyParent.Register(target);
	}
	public static void DontDestroyOnNextLoad(this GameObject self, MonoBehaviour target)
	{
		UnityEngineExtra.DontDestroyParent.Register(target);
	}
	public static void DontDestroyOnNextLoad(this MonoBehaviour self, GameObject target)
	{
		UnityEngineExtra.DontDestroyParent.Register(target);
	}
	public static void DontDestroyOnNextLoad(this MonoBehaviour self, MonoBehaviour target)
	{
		UnityEngineExtra.DontDestroyParent.Register(target);
	}
}
