/*
 * Handles account transfer: it checks that the user ID and transfer password fields are filled,
 * shows a loading cover and calls the Takeover API. The callback saves the returned uuid with the
 * typed ID as the local user record and offers an OK popup leading to StartScene, or shows the
 * shared failure popup. After either branch it lifts the loading cover.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// アカウント引き継ぎ画面
/// </summary>
public class AccountTakeoverScene:MonoBehaviour
{
	Transform	takeoverReceiveRoot = null;
	
	void Awake()
	{
		// Cached here because the transfer handler reads both input fields through it;
		// TakeoverReceiveRoot must be a direct child of Canvas.
		takeoverReceiveRoot = GameObject.Find("Canvas").transform.FindChild("TakeoverReceiveRoot");
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// キャンセル押した時
	public void OnClickCancelButton()
	{
		GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
		Application.LoadLevel("StartScene");
	}
	
	
	// 引き継ぎボタン押した時
	public void OnClickTakeoverButton()
	{
		// Reads each field's displayed Text child; the user ID is checked first, so with both
		// empty only its message appears.
		string userId = takeoverReceiveRoot.FindChild("UserIdInputField").FindChild("Text").GetComponent<Text>().text;

		string password = takeoverReceiveRoot.FindChild("PasswordInputField").FindChild("Text").GetComponent<Text>().text;

		if(string.IsNullOrEmpty(userId))
		{
			PopupWindowManager.Instance.Show("ユーザIDが入力されていません。", PopupWindowRoot.Type.Ok);

			return;
		}
		
		if(string.IsNullOrEmpty(password))
		{
			PopupWindowManager.Instance.Show("引き継ぎパスワードが入力されていません。", PopupWindowRoot.Type.Ok);
			
			return;
		}

		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
		LoadingIndicatorManager.Instance.StartLoad();
		ABPeggleAPI.ABPeggleAPI_Start.Takeover(this
		                                ,userId
		                                ,password
		                                ,(catchData)=>{
												if(catchData.IsSuccess())
												{
													string uuid = catchData.json["contents"]["uuid"].Get<string>();
													
													Debug.Log("ユーザ引き継ぎに成功しました uuid:" + uuid);
													
													Dictionary<string,object> data = new Dictionary<string, object>();
													
													data.Add("UserUniqueId",uuid);
													data.Add("UserDisplayId",userId);
													// Apart from the IDs, the record starts from fixed
													// values: stage 1, zero counts for both items and
													// the tutorial flag as the string "1".
													data.Add("UserUseItemStageId",1);
													data.Add("UserUseItemCountFlameBullet",0);
													data.Add("UserUseItemCountDynamite",0);
													data.Add("UserTutorialEnd","1");
													// ファイルにUUIDを保存
													SaveData.SaveBasic(data,SaveData.Type.User);
													
													Debug.Log("UUID、ユーザIDをファイルに保存しました");
													
													PopupWindowManager.Instance.Show("引き継ぎに成功しました。 タイトルに戻ります。", 
													                                 PopupWindowRoot.Type.Ok,
													                                 PopupWindowRoot.ATTR_BIT_DEFAULT,
													                                 new PopupWindowRoot.ButtonDelegateObject( PopupWindowRoot.ButtonType.Ok , ()=>{ 
															GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
															Application.LoadLevel("StartScene"); 
													}));
												}
												else
												{
													// Passes this handler itself, so if the failure
													// helper invokes it the whole flow reruns,
													// re-reading and re-checking the fields.
													catchData.OnFailedBasicPopup(this.OnClickTakeoverButton);
												}
												GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
												LoadingIndicatorManager.Instance.EndLoad();
		                                }
		                                );
	}
}
