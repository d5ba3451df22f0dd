/*
 * Drives one popup with up to three positional buttons. SetType chooses which of left, center and
 * right are shown and which role each plays, the Add methods register callbacks per role, and a
 * click maps the pressed button back to its role, plays a sound, runs the matching callbacks and
 * closes the popup. The role fields are aliases of the positional buttons and are reset on every
 * SetType. SetType and OnDisable both clear the callback list, so callbacks must be added after
 * SetType, and a fully closed popup forgets them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupWindowRoot : MonoBehaviour {
	/// 属性ビット
	public const int ATTR_BIT_DEFAULT = 0;
	/// <summary>
	/// Tested bitwise in ClosePopupWindow. Any attribute with this bit set hides only the window
	/// and leaves the guard panel and the root active.
	/// </summary>
	public const int ATTR_BIT_CLOSE_WINDOW_ONLY = 1;

	/// ポップアップウィンドウタイプ
	public enum Type
	{
		Ok,			// Okボタン
		OkCancel,	// Okボタン, Cancelボタン
		YesNo,		// Yesボタン, Noボタン
		RetryCancel,
		RetryTitle,
	}

	/// ボタン
	/// 正確にはボタンに何を紐つけるか
	public enum ButtonType
	{
		NotSet = -1,
		Ok = 0,
		Cancel = 1,
		Yes = 2,
		No = 3,
		Retry = 4,
		Title = 5,
	}

	// ボタンに紐つけるデリゲートをまとめたクラス
	public class ButtonDelegateObject {
		public delegate void Delegate();

		/// <summary>
		/// NotSet is only the field initializer; the constructor always replaces it.
		/// </summary>
		public ButtonType buttonType = ButtonType.NotSet;
		public Delegate method;

		public ButtonDelegateObject(ButtonType buttonType, Delegate method) {
			this.buttonType = buttonType;
			this.method = method;
		}
	}

	/// 現在のポップアップウィンドウタイプ
	private PopupWindowRoot.Type type;
		
	/// 属性:1だったらウィンドウだけ閉じる
	private int attributeBit = 0;

	// 表示中のメッセージコンポーネント
	private Text mainText;

	// 各ボタンコンポーネント
	private Button buttonL;
	private Button buttonC;
	private Button buttonR;

	// 各ボタンを確定したあとのコンポーネントキャッシュ
	private Button okButton;
	private Button cancelButton;
	private Button yesButton;
	private Button noButton;
	private Button retryButton;
	private Button titleButton;

	// 画像用
	public Sprite okButtonSprite;		// Okボタン
	public Sprite cancelButtonSprite; 	// Cancelボタン
	public Sprite yesButtonSprite; 		// Yesボタン
	public Sprite noButtonSprite; 		// Noボタン
	public Sprite retryButtonSprite; 	// Retryボタン
	public Sprite titleButtonSprite; 	// Titleボタン

	// ボタンに紐つけるデリゲートのリスト
	private List<ButtonDelegateObject> delegateObjectList = new List<ButtonDelegateObject>();

	// ボタンの処理実行中？
	private bool isExecButtonClickProcess = false;

	/// <summary>
	/// True only while a click's callbacks run, because the click handlers set it before
	/// ExecButtonMethodList and clear it after.
	/// </summary>
	public bool IsExecButtonClickProcess { get { return this.isExecButtonClickProcess; } }

	void Awake()
	{
		// Every lookup uses a fixed hierarchy name. If any child is renamed in the prefab,
		// FindChild returns null and Awake throws.
		mainText = transform.FindChild("PopupWindow").FindChild("TextAreaBackgroundPanel").FindChild("ScrollView").FindChild("Viewport").FindChild("Content").FindChild("MainText").GetComponent<Text>();
		buttonL = transform.FindChild("PopupWindow").FindChild("ButtonL").GetComponent<Button>();
		buttonC = transform.FindChild("PopupWindow").FindChild("ButtonC").GetComponent<Button>();
		buttonR = transform.FindChild("PopupWindow").FindChild("ButtonR").GetComponent<Button>();
	}

	/// <summary>
	/// ClosePopupWindow's full close deactivates this root, which triggers this and drops the
	/// callbacks. With the window-only attribute the root stays active, so the list survives until
	/// the next SetType.
	/// </summary>
	void OnDisable()
	{
		ClearMethodList();
	}

	// メッセージの設定
	// 引数：配置する文字列
	public void SetMainTextString(string text) {
		mainText.text = text;
	}

	// ボタンタイプの設定
	public void SetType(PopupWindowRoot.Type type) {

		// Callbacks added before SetType are discarded here.
		ClearMethodList();
		ClearButtonComponentCache();

		// 一旦全部閉じる
		buttonL.gameObject.SetActive(false);
		buttonC.gameObject.SetActive(false);
		buttonR.gameObject.SetActive(false);

		this.type = type;
		// Okボタンだけ
		if(this.type == PopupWindowRoot.Type.Ok) {
			SetButton(ref okButton, buttonC);
			buttonC.GetComponent<Image>().sprite = okButtonSprite;
		}
		// Ok & Cancel
		else if(this.type == PopupWindowRoot.Type.OkCancel) {
			SetButton(ref okButton, buttonR);
			buttonR.GetComponent<Image>().sprite = okButtonSprite;

			SetButton(ref cancelButton, buttonL);
			buttonL.GetComponent<Image>().sprite = cancelButtonSprite;
		}
		// Yes & No
		else if(this.type == PopupWindowRoot.Type.YesNo) {
			SetButton(ref yesButton, buttonR);
			buttonR.GetComponent<Image>().sprite = yesButtonSprite;

			SetButton(ref noButton, buttonL);
			buttonL.GetComponent<Image>().sprite = noButtonSprite;
		}
		// Retry & Cancel
		else if(this.type == PopupWindowRoot.Type.RetryCancel) {
			SetButton(ref retryButton, buttonR);
			buttonR.GetComponent<Image>().sprite = retryButtonSprite;

			SetButton(ref cancelButton, buttonL);
			buttonL.GetComponent<Image>().sprite = cancelButtonSprite;
		}
		// Retry & 終了
		else if(this.type == PopupWindowRoot.Type.RetryTitle) {
			SetButton(ref retryButton, buttonR);
			buttonR.GetComponent<Image>().sprite = retryButtonSprite;

			SetButton(ref titleButton, buttonL);
			buttonL.GetComponent<Image>().sprite = titleButtonSprite;
		}
		else {
			// An unknown type leaves every button hidden and no role assigned.
			Debug.LogError("未実装の組み合わせ" + type);
		}
	}

	// 引数のdestにsourceを登録する
	void SetButton(ref Button dest, Button source) {
		// dest refers to one of the role fields, so that role now aliases this positional button.
		dest = source;
		dest.gameObject.SetActive(true);	// 表示する
	}

	// 属性の設定
	public void SetAttributeBit(int bit)
	{
		this.attributeBit = bit;
	}

	// デリゲートリストをクリア
	private void ClearMethodList()
	{
		delegateObjectList.Clear();
	}

	// ボタンのコンポーネントキャッシュをクリア（あとからボタンを追加されたときの為） 
	// ボタンの実際の数を減らすことはしていない、注意。
	private void ClearButtonComponentCache()
	{
		okButton = null;
		cancelButton = null;
		yesButton = null;
		noButton = null;
		retryButton = null;
		titleButton = null;
	}

	// ボタンを押した時の処理
	public void OnClickButtonCenter()
	{
		// The flag brackets a synchronous call, so it is observable only from inside the
		// callbacks.
		isExecButtonClickProcess = true;
		ExecButtonMethodList(buttonC);
		isExecButtonClickProcess = false;
	}
	public void OnClickButtonLeft()
	{
		isExecButtonClickProcess = true;
		ExecButtonMethodList(buttonL);
		isExecButtonClickProcess = false;
	}
	public void OnClickButtonRight()
	{
		isExecButtonClickProcess = true;
		ExecButtonMethodList(buttonR);
		isExecButtonClickProcess = false;
	}

	// ゲームオブジェクトを渡して、デリゲートリストを実行
	private void ExecButtonMethodList(Button clickedButton) {
		// クリックしたボタンのButtonTypeを取得
		ButtonType type = ButtonType.NotSet;
		// SetType gives each positional button at most one role, so at most one branch matches. A
		// button with no role leaves type as NotSet.
		if(clickedButton.Equals(okButton)) {
			type = ButtonType.Ok;
		}
		else if(clickedButton.Equals(cancelButton)) {
			type = ButtonType.Cancel;
		}
		else if(clickedButton.Equals(yesButton)) {
			type = ButtonType.Yes;
		}
		else if(clickedButton.Equals(noButton)) {
			type = ButtonType.No;
		}
		else if(clickedButton.Equals(retryButton)) {
			type = ButtonType.Retry;
		}
		else if(clickedButton.Equals(titleButton)) {
			type = ButtonType.Title;
		}

		// 押したボタンに応じたSEを出す
		GameSound.SE se = GameSound.SE.Tap;
		// Sound by role: Cancel and No play the cancel sound, and Ok, Yes and Title play the
		// decide sound. Retry and an unassigned button keep Tap.
		if(clickedButton.Equals(cancelButton)) {
			se = GameSound.SE.Cancel;
		}
		else if(clickedButton.Equals(noButton)) {
			se = GameSound.SE.Cancel;
		}
		else if(clickedButton.Equals(okButton)) {
			se = GameSound.SE.Decide;
		}
		else if(clickedButton.Equals(yesButton)) {
			se = GameSound.SE.Decide;
		}
		else if(clickedButton.Equals(titleButton)) {
			se = GameSound.SE.Decide;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(se));

		// Every entry with the matching role runs, in registration order, so several callbacks for
		// one role all fire; null methods are skipped.
		foreach(ButtonDelegateObject delegateObj in delegateObjectList) {
			if(delegateObj.buttonType == type) {
				if(delegateObj.method != null) {
					delegateObj.method();
				}
			}
		}

		// The close happens after the callbacks and uses attributeBit as it is at that moment.
		ClosePopupWindow();
	}

	// 新しいボタンを追加する時に使うメソッド
	public void AddButtonDelegateObject(ButtonDelegateObject buttonDelegateObj) {
		// No duplicate check, so the same object added twice runs twice.
		delegateObjectList.Add(buttonDelegateObj);
	}

	public void AddButtonDelegateObject(params ButtonDelegateObject[] buttonDelegateObjs)
	{
		foreach(var obj in buttonDelegateObjs) {
			AddButtonDelegateObject(obj);
		}
	}

	public void AddButtonDelegateObject(List<PopupWindowRoot.ButtonDelegateObject> delegateObjectList)
	{
		// The parameter hides the field of the same name. Its items are copied into the field's
		// list through the params overload.
		AddButtonDelegateObject(delegateObjectList.ToArray());
	}

	// ポップアップウィンドウを開く
	public void OpenPopupWindow()
	{
		// Both children are reactivated because a window-only close may have hidden just the
		// window.
		transform.FindChild("PopupWindow").gameObject.SetActive(true);
		transform.FindChild("TouchGuardPanel").gameObject.SetActive(true);
		gameObject.SetActive(true);
	}

	// ポップアップウィンドウを閉じる
	public void ClosePopupWindow()
	{
		// ウィンドウのみ閉じる属性の場合はPopupWindowだけ閉じる
		if((attributeBit & PopupWindowRoot.ATTR_BIT_CLOSE_WINDOW_ONLY) == ATTR_BIT_CLOSE_WINDOW_ONLY) {
			transform.FindChild("PopupWindow").gameObject.SetActive(false);
		}
		else {
			transform.FindChild("PopupWindow").gameObject.SetActive(false);
			transform.FindChild("TouchGuardPanel").gameObject.SetActive(false);
			gameObject.SetActive(false);
		}
	}	
}
