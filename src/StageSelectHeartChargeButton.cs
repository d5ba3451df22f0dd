/*
 * Offers a full heart refill that costs InfoManager.HeartChargeGemPrice gold clods. A click shows
 * an Ok/Cancel popup, and only Ok calls the shop BuyItem API with HeartShopIndex. On success, user
 * data is refreshed from the response.
 */
using UnityEngine;

public class StageSelectHeartChargeButton : ButtonBase
{
    public override void OnPointerClick()
    {
        base.OnPointerClick();

        string text = "金のつちくれを" + InfoManager.Instance.HeartChargeGemPrice + "個消費して" +
                      "ハートを全回復しますか？";
        SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowOkCancelOnCancelCloseTouchGuardPanel(text,
            delegates: new PopupWindowRoot.ButtonDelegateObject[]
            {
            new PopupWindowRoot.ButtonDelegateObject(
                PopupWindowRoot.ButtonType.Ok,
                delegate ()
                {
                    ChargeHeart();
                }
            )
            }
        );
    }

    private void ChargeHeart()
    {
        // No loading indicator or filter is shown during this request, and a failure shows the
        // basic popup with no retry action.
        ABPeggleAPI.ABPeggleAPI_Shop.BuyItem(
            this,
            InfoManager.Instance.HeartShopIndex,
            (ZENVARIA.ResponseData rd) =>
            {
                if (rd.IsSuccess())
                {
                    InfoManager.Instance.SetUserBase(rd.Contents);
                    SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("ハートを回復しました");
                }
                else
                {
                    rd.OnFailedBasicPopup(null);
                    Debug.LogError("BuyItem:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
                }
            }
        );
    }
}
