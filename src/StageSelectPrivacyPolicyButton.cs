/*
 * Fetches privacy policy text from the server and shows it in a popup, with the loading indicator
 * and filter up while it waits. A click plays a tap sound and starts the coroutine. The API
 * callback sets flags that are polled every frame. On failure the basic popup offers Show as a
 * retry, which starts a new coroutine.
 */
using UnityEngine;
using System.Collections;

public class StageSelectPrivacyPolicyButton : ButtonBase
{
    public override void OnPointerClick()
    {
        base.OnPointerClick();

        GameSound.PlaySE(GameSound.SE.Tap);

        Show();
    }

    private void Show()
    {
        StartCoroutine(PrivacyPolicyCoroutine());
    }

    private IEnumerator PrivacyPolicyCoroutine()
    {
        yield return null;

        string privacyPolicyStr = string.Empty;
        SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
        GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);

        bool isDuringPrivacyProcess = true;
        bool isPrivacyResult = false;
        ABPeggleAPI.ABPeggleAPI_Contact.Privacy(
            this,
                (ZENVARIA.ResponseData rd) =>
                {
                    if (rd.IsSuccess())
                    {
                        isPrivacyResult = true;
                        // Appends to an empty string, so a successful response yields exactly its
                        // "text" field.
                        privacyPolicyStr += rd.Contents["text"].Get<string>();
                    }
                    else
                    {
                        isPrivacyResult = false;
                        rd.OnFailedBasicPopup(Show);
                        Debug.LogError("Kiyaku:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
                    }
                    isDuringPrivacyProcess = false;
                }
        );

        while (isDuringPrivacyProcess == true)
        {
            yield return null;
        }

        SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
        GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);

        // By this point the indicator and filter are hidden for both outcomes, so after a failure
        // only the error popup remains.
        if (isPrivacyResult == false)
        {
            Debug.Log("StartGameCoroutine()を終了しました");
            yield break;
        }

        SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(privacyPolicyStr);

    }
}
