/*
 * Drives a reusable popup with a title, a message and either Yes/No or OK buttons. Callers set the
 * texts, pick a Type that shows the matching buttons and register callbacks per button. A press
 * runs that button's callbacks in registration order and then deactivates the popup. OnDisable
 * clears all three lists, so registrations last for one showing only.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// 汎用型ポップアップウィンドウの親
/// </summary>
public class GenericPopupWindowRoot : MonoBehaviourBase
{

	#region プロパティ変数

	public enum Type
	{
		NotSet = -1,
		YesNo = 0,
		Ok,

	}
	
	public delegate void OnClickButtonDelegate		();

	private Text								titleText		= null;
	private Text								mainText		= null;
	private Button								yesButton		= null;
	private Button								noButton		= null;
	private Button								okButton		= null;
	
	private Type								type			= Type.NotSet;

	private List<OnClickButtonDelegate>			yesButtonMethodList			= new List<OnClickButtonDelegate>();
	private List<OnClickButtonDelegate>			noButtonMethodList			= new List<OnClickButtonDelegate>();
	private List<OnClickButtonDelegate>			okButtonMethodList			= new List<OnClickButtonDelegate>();

	//------
	#endregion
	
	#region メソッド
	private void Awake()
	{
		yesButtonMethodList.Clear();
		noButtonMethodList.Clear();
		okButtonMethodList.Clear();

		// The setters below rely on these cached references, so the popup must have been active
		// once before SetTitleTextString or SetType is called.
		titleText						= transform.FindChild("TitleTextArea").FindChild("Text").GetComponent<Text>();
		mainText						= transform.FindChild("MainTextArea").FindChild("Text").GetComponent<Text>();
		yesButton						= transform.FindChild("YesButton").GetComponent<Button>();
		noButton						= transform.FindChild("NoButton").GetComponent<Button>();
		okButton						= transform.FindChild("OkButton").GetComponent<Button>();

	}

	private void OnDisable()
	{
		yesButtonMethodList.Clear();
		noButtonMethodList.Clear();
		okButtonMethodList.Clear();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}



	public void SetTitleTextString(string title)
	{
		titleText.text = title;
	}
	
	
	public void SetMainTextString(string text)
	{
		mainText.text = text;
	}
	
	
	public void SetType(Type type)
	{
		this.type = type;
		
		if(this.type == Type.YesNo)
		{
			yesButton.gameObject.SetActive(true);
			noButton.gameObject.SetActive(true);
			okButton.gameObject.SetActive(false);
		}
		else if(this.type == Type.Ok)
		{
			yesButton.gameObject.SetActive(false);
			noButton.gameObject.SetActive(false);
			okButton.gameObject.SetActive(true);
		}
		else
		{
			// Any type other than YesNo or Ok, including NotSet, hides every button.
			yesButton.gameObject.SetActive(false);
			noButton.gameObject.SetActive(false);
			okButton.gameObject.SetActive(false);
		}
	}
	
	
	// Yesボタン押した時
	public void OnClickYesButton()
	{
		// Callbacks must not add to this list while it runs, since foreach over a List throws when
		// the list is modified.
		foreach(var method in yesButtonMethodList)
		{
			method();
		}
		
		// Deactivating triggers OnDisable, which empties the callback lists for the next use.
		gameObject.SetActive(false);
	}
	
	// Noボタン押した時
	public void OnClickNoButton()
	{
		foreach(var method in noButtonMethodList)
		{
			method();
		}

		gameObject.SetActive(false);
	}
	
	// Okボタン押した時
	public void OnClickOkButton()
	{
		foreach(var method in okButtonMethodList)
		{
			method();
		}
		
		gameObject.SetActive(false);
	}


	public void AddYesButtonMethodList(OnClickButtonDelegate method)
	{
		// Duplicates are kept, so adding the same delegate twice runs it twice per press.
		yesButtonMethodList.Add(method);
	}

	public void AddNoButtonMethodList(OnClickButtonDelegate method)
	{
		noButtonMethodList.Add(method);
	}

	public void AddOkButtonMethodList(OnClickButtonDelegate method)
	{
		okButtonMethodList.Add(method);
	}
	#endregion
}
