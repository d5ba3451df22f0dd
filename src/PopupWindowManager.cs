/*
 * Keeps one popup manager alive across scenes and passes popup requests to a popup canvas, which
 * it finds or creates the first time it is needed. Show is the single entry point. The two helpers
 * copy the caller's buttons, add one fixed extra button at the end, and pass the new array to
 * Show, so callers never register the Title or Cancel button themselves. Any duplicate instance
 * destroys itself in OnAwakeInitialize, and the surviving instance is kept through scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupWindowManager : SingletonMonoBehaviour<PopupWindowManager> {
	private const string GAME_OBJECT_AND_PREFAB_NAME = "CanvasForPopup";

	private CanvasForPopup canvasForPopup;

	// タイトル画面に戻るボタンの処理
	private static PopupWindowRoot.ButtonDelegateObject.Delegate goToTitleMethod = delegate()
	{
		// Loads the scene by name, so StartScene must be in the build's scene list.
		Application.LoadLevel("StartScene");
	};

	// ポップアップウィンドウを閉じて入力封鎖を解く
	private static PopupWindowRoot.ButtonDelegateObject.Delegate closeTouchGuardPanelMethod = delegate()
	{
		// The delegate is static, so it fetches the singleton when the button is clicked rather
		// than keeping a reference to an instance.
		SingletonMonoBehaviour<PopupWindowManager>.Instance.CloseTouchGuardPanel();
	};

	protected override void OnAwakeInitialize()
	{
		if (this != SingletonMonoBehaviour<PopupWindowManager>.Instance)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	// ポップアップウィンドウ関連のオブジェクトを取得
	private void SearchCanvasForPopup()
	{
		// ゲームオブジェクト取得
		GameObject obj = GameObject.Find(GAME_OBJECT_AND_PREFAB_NAME);

		// 無かった場合、作る
		if(obj == null) {
			// With no canvas in the scene, the prefab is loaded from Resources and renamed without
			// Unity's "(Clone)" suffix, so later Find calls by the same name reach it.
			obj = (GameObject)Instantiate(Resources.Load(ResourcePath.PrefabSystem() + GAME_OBJECT_AND_PREFAB_NAME));
			obj.name = GAME_OBJECT_AND_PREFAB_NAME;

		// ポップアップエレメントを取得
		}
		canvasForPopup = obj.GetComponent<CanvasForPopup>();
	}

	// テキストのセットとポップアップ画面の起動
	public void Show(string textStr, PopupWindowRoot.Type buttonType = PopupWindowRoot.Type.Ok, int attrBit = PopupWindowRoot.ATTR_BIT_DEFAULT
	, params PopupWindowRoot.ButtonDelegateObject[] delegates)
	{
		// The canvas reference is cached. Once the cached canvas is destroyed, Unity's null
		// comparison reports it as null, so the next Show searches or instantiates again.
		if(canvasForPopup == null) {
			SearchCanvasForPopup();
		}

		canvasForPopup.ShowPopupRoot(textStr, buttonType, attrBit, delegates);
	}

	// 入力封鎖を解く
	public void CloseTouchGuardPanel() {
		// Unity's object truth test is false when the object is unset or destroyed, so calling
		// this before any Show does nothing.
		if (canvasForPopup) {
			canvasForPopup.transform.FindChild("PopupWindowRoot").FindChild("TouchGuardPanel").gameObject.SetActive(false);
		}
	}

	// タイトルに戻るボタン付きでポップアップを表示
	public void ShowRetryTitle(string textStr, params PopupWindowRoot.ButtonDelegateObject[] objs)
	{
		List<PopupWindowRoot.ButtonDelegateObject> btnList = new List<PopupWindowRoot.ButtonDelegateObject>(objs);
		btnList.Add(new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Title, goToTitleMethod));

		PopupWindowRoot.ButtonDelegateObject[] newObjs = btnList.ToArray();

		Show(textStr, PopupWindowRoot.Type.RetryTitle, PopupWindowRoot.ATTR_BIT_DEFAULT,
		newObjs);
	}

	// キャンセルボタンを押したらポップアップウィンドウを閉じる処理付きでポップアップウィンドウを表示
	public void ShowOkCancelOnCancelCloseTouchGuardPanel(string textStr, params PopupWindowRoot.ButtonDelegateObject[] delegates)
	{
		List<PopupWindowRoot.ButtonDelegateObject> btnList = new List<PopupWindowRoot.ButtonDelegateObject>(delegates);
		btnList.Add(new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Cancel, closeTouchGuardPanelMethod));

		PopupWindowRoot.ButtonDelegateObject[] newObjs = btnList.ToArray();

		// The close-window-only attribute leaves the touch guard active after any click. The added
		// Cancel delegate turns it off; Ok leaves it active for the caller's own delegates to
		// handle.
		Show(textStr, PopupWindowRoot.Type.OkCancel, PopupWindowRoot.ATTR_BIT_CLOSE_WINDOW_ONLY,
		newObjs);
	}
}
