/*
 * Shows a button that gives hearts for watching an ad. Update hides the button when hearts read
 * "5" or the life ad status is not "active", but not while an ad is playing. A click registers
 * OnV4VCResult and plays the ad. A successful reward only sets a flag, and the next Update calls
 * ChargeHeart, which reports to the server and refreshes user data from the reply.
 */
using UnityEngine;

public class StageSelectHeartChargeAdButton : ButtonBase
{
    /// <summary>
    /// Set by the ad callback and consumed in Update, so the server call starts from the regular
    /// update loop.
    /// </summary>
    private bool chargeHeartReserve = false;
    /// <summary>
    /// Stops Update from hiding the button during an ad. It is cleared on ad failure and when the
    /// server replies.
    /// </summary>
    private bool isPlaying;

    void OnEnable()
    {
        Debug.Log("OnEnable:StageSelectHeartChargeAdButton");
    }

    void Update()
    {
        // Compares the display string, so only the exact text "5" counts as full hearts.
        bool isMaxHeart = InfoManager.Instance.UserInfo.GetHeartForDispMenu().Equals("5");
        bool isAdActive = AdColonyManager.Instance.GetStatusForLife().Equals("active");

        if (chargeHeartReserve)
        {
            Debug.Log("if (chargeHeartReserve):StageSelectHeartChargeAdButton");
            chargeHeartReserve = false;
            ChargeHeart();
        }
        else if (isMaxHeart || !isAdActive)
        {
            if (!isPlaying)
            {
                Debug.Log("gameObject.SetActive(false):StageSelectHeartChargeAdButton");
                gameObject.SetActive(false);
            }
        }
    }

    public override void OnPointerClick()
    {
        base.OnPointerClick();

        AdColonyManager.Instance.onV4VCResult = OnV4VCResult;
        AdColonyManager.Instance.PlayLifeV4VCAd();
        isPlaying = true;
    }

    private void OnV4VCResult(bool success, string name, int amount)
    {
        if (success == true)
        {
            Debug.Log("StageSelectHeartChargeAdButton:V4VC SUCCESS: name = " + name + ", amount = " + amount);
            Debug.Log("chargeHeartReserve = true");
            chargeHeartReserve = true;
        }
        else
        {
            Debug.LogWarning("V4VC FAILED!");
            isPlaying = false;
            SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("広告動画再生報酬の獲得に失敗しました");
        }
    }

    private void ChargeHeart()
    {
        SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
        GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);

        // Unregisters the callback so a further ad result cannot start another charge.
        AdColonyManager.Instance.onV4VCResult = null;

        ABPeggleAPI.ABPeggleAPI_Game.AdFinishHeart(
            GameObject.Find("Canvas").GetComponent<MonoBehaviour>(),
            (ZENVARIA.ResponseData rd) =>
            {
                isPlaying = false;
                GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
                SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

                if (rd.IsSuccess())
                {
                    InfoManager.Instance.SetUserBase(rd.Contents);
                    SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("ハートを回復しました");
                    gameObject.SetActive(false);
                }
                else
                {
                    // The retry action is ChargeHeart itself, so a retry resends the request with
                    // the filter and indicator shown again.
                    rd.OnFailedBasicPopup(ChargeHeart);
                    GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
                    Debug.LogError("BuyItem:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
                }
            }
        );
    }
}
