/*
 * Gives each subclass T one shared static instance, either found lazily in the scene by Instance
 * or claimed by CheckInstance. Awake only calls the OnAwakeInitialize hook, so duplicates are
 * removed only where a subclass calls CheckInstance itself.
 */
using UnityEngine;
/// <summary>
/// SingletonなMonoBehaviour
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviourBase where T : SingletonMonoBehaviour<T>
{
	//-----------------------------------------------------------------------------------
	//  外部アクセス用
	//-----------------------------------------------------------------------------------
	public static T Instance
	{
		get
		{
			// Lazy lookup: while instance is null, each access searches the scene for an active
			// object of type T. Unity's overloaded null check also treats a destroyed instance as
			// null, so it is searched for again.
			if( SingletonMonoBehaviour<T>.instance == null )
			{
				//Objectを継承したクラスから、指定したクラスのインスタンスを返す
				SingletonMonoBehaviour<T>.instance = ( T )UnityEngine.Object.FindObjectOfType( typeof( T ) );
			}
			if( SingletonMonoBehaviour<T>.instance == null )
			{
				Debug.LogWarning( typeof( T ) + "is nothing" );
			}
			return SingletonMonoBehaviour<T>.instance;
		}
	}

	//-----------------------------------------------------------------------------------
	//  Protected Objects
	//-----------------------------------------------------------------------------------
	protected static T instance;

	//-----------------------------------------------------------------------------------
	//  Setup Function
	//-----------------------------------------------------------------------------------

	protected void Awake()
	{
		OnAwakeInitialize();
	}


	/// <summary>
	/// 生存チェック.
	/// </summary>
	/// <returns><c>true</c> no need suicide, <c>false</c> need suicide.</returns>
	protected bool CheckInstance()
	{
		if( instance == null )
		{
			// The first object to call this becomes the instance, even if Instance was never read.
			instance = (T)this;
			return true;
		}

		else if( Instance == this )
		{
			return true;
		}
		
		else
		{
			// Destroys only this component, not its GameObject, and returns false so the caller
			// can stop its own setup.
			Destroy( this );
			return false;
		}
		
	}





	/// <summary>
	/// Awake時に呼ばれる.
	/// </summary>
	protected virtual void OnAwakeInitialize()
	{

	}
}
