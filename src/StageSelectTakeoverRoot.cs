/*
 * Screen for setting an account takeover password and showing when the current one expires. The
 * user ID label is filled once in Awake. Every enable fetches the takeover info from the server,
 * and the password button sends the input field's text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZENVARIA;

public class StageSelectTakeoverRoot : MonoBehaviour {
	// Use this for initialize
	void Awake () {
		UnityUtil.ChangeUiTextText(this.transform.FindChild("UserIdText").gameObject,InfoManager.Instance.UserInfo.userId);
	}

	void OnEnable(){
		GetTakeoverInfo ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickExplainButton(){

	}

	public void OnClickPasswordButton(){
		SetTakeoverPass ();
	}

	private void SetTakeoverPass(){

		// The field text is sent exactly as typed, with no local checks.
		string pass = this.transform.FindChild ("InputField").GetComponent<InputField> ().text;

		ABPeggleAPI.ABPeggleAPI_User.SetTakeoverPass(this, pass,
			(ResponseData rd) => {
				if(rd.IsSuccess()){
					this.gameObject.SetActive(false);
					SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("引き継ぎパスワードの設定に成功しました。",PopupWindowRoot.Type.Ok);
				}else{
					// The retry lambda calls SetTakeoverPass again, which re-reads the field at
					// that time.
					rd.OnFailedBasicPopup( () => SetTakeoverPass ());
				}
			}
		);
	}

	private void GetTakeoverInfo(){

		// アンロードしないオブジェクトに対してローディングエフェクトを適用
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();

		// The loading filter and indicator are cleared first thing in the callback, before the
		// result is checked.
		ABPeggleAPI.ABPeggleAPI_User.GetTakeoverInfo(this,
			(ResponseData rd) =>{
				// アンロードしないオブジェクトに対してローディングエフェクトを適用解除
				GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
				SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();	

				if(rd.IsSuccess()){
					long limit = rd.Contents["takeover_time_limit"].Get<long>();
					long now = rd.Time; 
					// A limit of 0 means no password is set. Otherwise the date is formatted for
					// display, but that text is replaced when the server time rd.Time has reached
					// the limit, so expiry is judged by the server clock rather than the device
					// clock.
					if(limit == 0){
						UnityUtil.ChangeUiTextText (this.transform.FindChild ("LimitText").gameObject, "現在引き継ぎパスワードが設定されていません");
					}else{
						System.DateTime dateTime = UnixTime.FromUnixTime(limit);
						string text = "現在設定されているパスワードの有効期限\n"+dateTime.Year+"年"+dateTime.Month+"月"+dateTime.Day+"日"+dateTime.Hour+"時"+dateTime.Minute+"分"+dateTime.Second+"秒";
						if(now >= limit){
							text = "パスワードの有効期限が切れている為、再設定が必要です";
						}
						UnityUtil.ChangeUiTextText (this.transform.FindChild ("LimitText").gameObject, text);
					}

				}else{
					rd.OnFailedBasicPopup( () => GetTakeoverInfo ());
				}
			}
		);
	}
}
