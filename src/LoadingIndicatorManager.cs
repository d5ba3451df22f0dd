/*
 * Shows and hides a loading animation while keeping a single manager alive across scene loads.
 * StartLoad and EndLoad both resolve the canvas lazily. When the cached reference is null, they
 * look up an object by name in the current scene and instantiate the prefab from Resources if none
 * exists. Both calls then drive that canvas's animation.
 */
using UnityEngine;

public class LoadingIndicatorManager : SingletonMonoBehaviour<LoadingIndicatorManager>
{
	private const string GAME_OBJECT_AND_PREFAB_NAME = "CanvasForLoading"; 

	private CanvasForLoading canvasForLoading;

	protected override void OnAwakeInitialize ()
	{
		// A second manager, for example one placed in a later scene, destroys itself so that the
		// first instance stays the singleton.
		if (this != SingletonMonoBehaviour<LoadingIndicatorManager>.Instance) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// ローディングハンドルを表示させる
	/// </summary>
	public void StartLoad ()
	{
		// Unity reports a destroyed object as null, so a canvas lost on scene change is searched
		// for again here.
		if (canvasForLoading == null) {
			SearchCanvasForLoading ();
		}
		canvasForLoading.StartAnime ();
	}

	/// <summary>
	/// ローディングハンドルを消す
	/// </summary>
	public void EndLoad ()
	{
		if (canvasForLoading == null) {
			SearchCanvasForLoading ();		
		}
		canvasForLoading.StopAnime ();
	}

	/// <summary>
	/// 存在していなければ生成する<br />
	/// シーン毎にPrefabを配置するのは、ステージ画面で表示される位置が調整されているための想定
	/// </summary>
	private void SearchCanvasForLoading ()
	{
		// サーチ
		GameObject instanceObject = GameObject.Find (GAME_OBJECT_AND_PREFAB_NAME);
		// なかったら生成
		if (instanceObject == null) {
			// The instance is renamed to the search name so that a later GameObject.Find finds it
			// instead of creating another one.
			instanceObject = Instantiate (Resources.Load (ResourcePath.PrefabSystem () + GAME_OBJECT_AND_PREFAB_NAME)) as GameObject;
			instanceObject.name = GAME_OBJECT_AND_PREFAB_NAME;
		}
		// 指定クラスを参照渡し
		canvasForLoading = instanceObject.GetComponent<CanvasForLoading> ();
	}
}
