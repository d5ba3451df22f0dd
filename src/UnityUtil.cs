/*
 * Static helpers and GameObject extensions for delayed calls, component lookup, scene and
 * hierarchy search, and setting RectTransform, Image and Text values. The lookup helpers log a
 * warning or error and return null instead of throwing. The bool overloads wrap the GameObject
 * versions, so callers can branch on success while getting the result through a ref parameter. The
 * UI setters return silently when the target object is missing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;				//UnityEngine.Object曖昧回避

//******************************************************************
//※必要な時に構造変えればいいので今ある事だけ書く
//******************************************************************




/// <summary>
/// 便利処理Util郡(とりあえず置き場).
/// </summary>
public static class UnityUtil
{

	/////////////////////
	// Coroutineユーティリティ.
	/////////////////////

	/// <summary>
	/// 指定した秒数後にActionを呼ぶ
	/// </summary>
	public static IEnumerator DelayMethod( this MonoBehaviour mono, float waitTime, Action action )
	{
		// The returned IEnumerator does nothing until it is passed to StartCoroutine.
		// WaitForSeconds follows scaled time, so a timeScale of 0 holds the action back.
		yield return new WaitForSeconds( waitTime );
		action();
	}

	/// <summary>
	/// 指定した秒数後にActionを呼ぶ
	/// </summary>
	public static IEnumerator DelayMethod<T>( this MonoBehaviour mono, float waitTime, Action<T> action, T t )
	{
		// The argument given when the coroutine is created is the one the action receives after
		// the wait.
		yield return new WaitForSeconds( waitTime );
		action( t );
	}

	/// <summary>
	/// 指定した秒数後にActionを呼ぶ
	/// </summary>
	public static IEnumerator DelayMethod<T1, T2>( this MonoBehaviour mono, float waitTime, Action<T1, T2> action, T1 t1, T2 t2 )
	{
		yield return new WaitForSeconds( waitTime );
		action( t1, t2 );
	}

	/////////////////////
	//【Component取得】
	/////////////////////

	/// <summary>
	/// コンポーネントを指定すると、
	/// 指定したコンポーネントを返す。
	/// なければエラー.
	/// </summary>
	public static T GetSafeComponent<T>( this GameObject gameObj ) where T : UnityEngine.Behaviour
	{
		// Returns null after logging, so callers still need their own null check. Passing gameObj
		// as the log context lets the console select the object.
		T component = gameObj.GetComponent<T>();
		if( component == null )
		{
			Debug.LogError( "コンポーネントが見つかりません 型:" + typeof( T ), gameObj );
		}
		return component;
	}

	/// <summary>
	/// コンポーネントを指定すると、指定したコンポーネントを返す。
	/// なければ生成して返す.
	/// </summary>
	public static T GetSafeComponentCreate<T>( this GameObject gameObj ) where T : UnityEngine.Behaviour
	{
		T component = gameObj.GetComponent<T>();
		if( component == null )
		{
			// Adds the component instead of failing, and warns so that unexpected additions show
			// up in the log.
			component = gameObj.AddComponent<T>();
			Debug.LogWarning( "コンポーネントが見つからない為生成しました 型:" + typeof( T ), gameObj );
		}
		return component;
	}




	//************************************
	//ゲームオブジェクト検索系

	/// <summary>
	/// ゲームオブジェクト検索(見つからなかったら警告ログ出して無効値返す).
	/// </summary>
	public static GameObject GameObjectFindSafe( string gameObjectName )
	{
		// GameObject.Find returns only active objects, so an inactive object is also reported as
		// missing.
		GameObject obj = GameObject.Find( gameObjectName );
		if( obj == null )
		{
			Debug.LogWarning( "ゲームオブジェクトが見つかりません 名前:" + gameObjectName );
		}
		return obj;
	}

	/// <summary>
	/// ゲームオブジェクト検索(見つからなかったら警告ログ出して無効値返す).
	/// テンプレート。使い方的にはこっちを使う方が推奨。(こっち使って返り値を出力 gameObjectを検索)
	/// </summary>
	public static bool GameObjectFindSafe( string gameObjectName, ref GameObject target )
	{
		target = GameObjectFindSafe( gameObjectName );
		// Unity's bool conversion treats destroyed objects as false, so a destroyed result counts
		// as not found.
		if( !target )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// ゲームオブジェクトの子オブジェクト検索.
	/// </summary>
	public static bool GameObjectFindInChild( GameObject parent, string name, ref GameObject target )
	{
		target = GameObjectFindInChild( parent, name );
		if( !target )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// ゲームオブジェクトの子オブジェクト検索.
	/// ※見つからない場合(nullを返す).
	/// </summary>
	public static GameObject GameObjectFindInChild( GameObject parent, string name )
	{
		if( !parent )
		{
			return null;
		}
		// Transform.Find matches a direct child by name, or a slash-separated path, and also finds
		// inactive children.
		Transform target = parent.transform.Find( name );
		if( !target )
		{
			return null;
		}
		return target.gameObject;
	}

	/// <summary>
	/// ゲームオブジェクトの親オブジェクト検索.
	/// </summary>
	public static bool GameObjectFindParent( GameObject target, ref GameObject parent )
	{
		parent = GameObjectFindParent( target );
		if( !parent )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// ゲームオブジェクトの親オブジェクト検索.
	/// ※見つからない場合(nullを返す).
	/// </summary>
	public static GameObject GameObjectFindParent( GameObject target )
	{
		if( !target )
		{
			return null;
		}
		// A root object has no parent transform, so it yields null here.
		Transform parent = target.transform.parent;
		if( !parent )
		{
			return null;
		}
		return parent.gameObject;
	}


	//************************************
	//RectTransform操作系


	/// <summary>
	/// UIのRectTransform要素の位置を変更する.
	/// </summary>
	public static void ChangeRectTransformLocalPosition( GameObject target, Vector2 pos )
	{
		if( !target )
		{
			return;
		}
		RectTransform rectTra = target.GetComponent<RectTransform>();
		// The Vector2 converts to a Vector3 with z set to 0, so any existing local z is reset.
		rectTra.localPosition = pos;
	}



	//************************************
	//Uiのイメージを変える

	/// <summary>
	/// Uiのイメージ画像を変える.
	/// </summary>
	/// <param name="target"></param>
	/// <param name="sprite"></param>
	public static void ChangeUiImageSourceImage( GameObject target, Sprite sprite )
	{
		if( !target )
		{
			return;
		}
		UnityEngine.UI.Image image = target.GetComponent<UnityEngine.UI.Image>();
		image.sprite = sprite;
	}

	/// <summary>
	/// Uiのイメージ画像を変える.
	/// </summary>
	public static void ChangeUiImageSourceImage( GameObject target, string resourcesFilePath )
	{
		//Texture2DからSprite生成
		Texture2D textureSprite = ( Texture2D )Resources.Load( resourcesFilePath );
		// Builds a sprite that covers the whole texture, with pivot Vector2.zero, which is the
		// bottom-left corner. A new Sprite is created on every call.
		ChangeUiImageSourceImage( target, Sprite.Create( textureSprite, new Rect( 0, 0, textureSprite.width, textureSprite.height ), Vector2.zero ) );
	}

	/// <summary>
	/// Uiのイメージ色を変える.
	/// </summary>
	public static void ChangeUiImageColor( GameObject target, Color color )
	{
		if( !target )
		{
			return;
		}
		UnityEngine.UI.Image image = target.GetComponent<UnityEngine.UI.Image>();
		image.color = color;
	}

	/// <summary>
	/// UiのTextの文字列を変える.
	/// </summary>
	public static void ChangeUiTextText( GameObject target, string textStr )
	{
		if( !target )
		{
			return;
		}

		UnityEngine.UI.Text targetText = target.GetComponent<UnityEngine.UI.Text>();
		targetText.text = textStr;
	}

}
