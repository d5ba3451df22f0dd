/*
 * Fetches the terms of use text from the server through the Kiyaku API and shows it in a popup.
 * The click plays a tap sound and starts a coroutine that shows the loading indicator and filter,
 * then polls flags set by the API callback every frame. On failure the basic popup offers Show as
 * a retry, which starts a new coroutine.
 */
using UnityEngine;
using System.Collections;

public class StageSelectUserTermsButton : ButtonBase
{
    public override void OnPointerClick()
    {
        base.OnPointerClick();

        GameSound.PlaySE(GameSound.SE.Tap);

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
        ABPeggleAPI.ABPeggleAPI_Contact.Kiyaku(
            this,
                (ZENVARIA.ResponseData rd) =>
                {
                    if (rd.IsSuccess())
                    {
                        isKiyakuResult = true;
                        // Appends to an empty string, so a successful response yields exactly its
                        // "text" field.
                        userTermsStr += rd.Contents["text"].Get<string>();
                    }
                    else
                    {
                        isKiyakuResult = false;
                        rd.OnFailedBasicPopup(Show);
                        Debug.LogError("Kiyaku:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
                    }
                    // Cleared on both outcomes so the polling loop always ends after the callback
                    // runs.
                    isDuringKiyakuProcess = false;
                }
        );

        while (isDuringKiyakuProcess == true)
        {
            yield return null;
        }

        SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
        GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);

        // The indicator and filter are already hidden here for both outcomes, so after a failure
        // only the error popup with its retry remains.
        if (isKiyakuResult == false)
        {
            Debug.Log("StartGameCoroutine()を終了しました");
            yield break;
        }

        SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(userTermsStr);

    }
}
