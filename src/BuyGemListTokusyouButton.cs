/*
 * Shows a server-provided text in a popup when the button is clicked. The coroutine waits a frame,
 * shows the loading state, calls the server and polls a flag each frame until the callback clears
 * it. It then hides the loading state and shows the text on success. On failure, the failure
 * popup's retry calls Show, which starts a new coroutine.
 */
using UnityEngine;
using System.Collections;

public class BuyGemListTokusyouButton : ButtonBase
{
	public override void OnPointerClick()
	{
		base.OnPointerClick();
		GameSound.PlaySE(GameSound.SE.Tap, -1);
		Show();
	}

	private void Show()
	{
		StartCoroutine(UserTermsCoroutine());
	}

	private IEnumerator UserTermsCoroutine()
	{
		yield return null;
		string userTermsStr = string.Empty;
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
		bool isDuringKiyakuProcess = true;
		bool isKiyakuResult = false;
		ABPeggleAPI.ABPeggleAPI_Contact.Tokusyo(this, delegate(ZENVARIA.ResponseData rd)
		{
			if (rd.IsSuccess())
			{
				isKiyakuResult = true;
				userTermsStr += rd.Contents["text"].Get<string>();
			}
			else
			{
				isKiyakuResult = false;
				rd.OnFailedBasicPopup(new PopupWindowRoot.ButtonDelegateObject.Delegate(Show));
				Debug.LogError("Kiyaku:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
			}
			isDuringKiyakuProcess = false;
		});
		// The callback clears this flag in both branches, so any response ends the loop.
		while (isDuringKiyakuProcess)
		{
			yield return null;
		}
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
		if (!isKiyakuResult)
		{
			Debug.Log("StartGameCoroutine()を終了しました");
		}
		else
		{
			SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(userTermsStr, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[0]);
		}
	}
}
