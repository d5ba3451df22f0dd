/*
 * Debug-menu actions ask the sandbox API to add free or paid stones or to open all stages, each
 * only when MyDebug.IsDebug() is true. Each action follows the same order. It shows the
 * LoadingFilterRoot overlay under Canvas, starts the loading indicator and sends the request. In
 * the response callback it either shows the server message and replaces InfoManager's user base
 * with the returned contents, or shows the standard failure popup.
 */
using UnityEngine;
using ABPeggleAPI;
using ZENVARIA;

public class DebugAddGem : MonoBehaviour
{

    //デバッグメニューから無料石を追加する
    public void AddFreeGem(int addGem)
    {
        // When IsDebug() is false the method returns without touching the UI or the server.
        if (MyDebug.IsDebug())
        {
            //画面にローディング中であることを伝える
            GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
            LoadingIndicatorManager.Instance.StartLoad();

            ABPeggleAPI_Sandbox.AddFreeStone(this, addGem,
                (ResponseData rd) =>
                {
                    if (rd.IsSuccess())
                    {
                        PopupWindowManager.Instance.Show(rd.Message, PopupWindowRoot.Type.Ok);
                        // The response contents replace the user base held by InfoManager, so
                        // later reads see the server's updated values.
                        InfoManager.Instance.SetUserBase(rd.Contents);
                    }
                    else
                    {
                        rd.OnFailedBasicPopup();
                    }

                    // This runs after both branches, so the overlay is hidden and EndLoad pairs
                    // with the StartLoad above; skipping it would leave both active.
                    GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
                    LoadingIndicatorManager.Instance.EndLoad();
                });
        }
    }

    //デバッグメニューから有償石を追加する
    public void AddChargeGem(int addGem)
    {
        if (MyDebug.IsDebug())
        {
            //画面にローディング中であることを伝える
            GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
            LoadingIndicatorManager.Instance.StartLoad();

            // Same flow as AddFreeGem, but the request goes to AddChargeStone.
            ABPeggleAPI_Sandbox.AddChargeStone(this, addGem,
                (ResponseData rd) =>
                {
                    if (rd.IsSuccess())
                    {
                        PopupWindowManager.Instance.Show(rd.Message, PopupWindowRoot.Type.Ok);
                        InfoManager.Instance.SetUserBase(rd.Contents);
                    }
                    else
                    {
                        rd.OnFailedBasicPopup();
                    }
                    GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
                    LoadingIndicatorManager.Instance.EndLoad();
                });
        }
    }

    //デバッグメニューから、全てのステージを開放する
    public void OpenAllStage()
    {
        if (MyDebug.IsDebug())
        {
            //画面にローディング中であることを伝える
            GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
            LoadingIndicatorManager.Instance.StartLoad();

            // Same overlay, indicator and popup handling as the stone actions, with no amount
            // argument.
            ABPeggleAPI_Sandbox.OpenAllStage(this, (rd) =>
                {
                    if (rd.IsSuccess())
                    {
                        PopupWindowManager.Instance.Show(rd.Message, PopupWindowRoot.Type.Ok);

                        // セットし直す
                        InfoManager.Instance.SetUserBase(rd.Contents);
                    }
                    else
                    {
                        rd.OnFailedBasicPopup();
                    }

                    // 無効にして戻す
                    GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
                    LoadingIndicatorManager.Instance.EndLoad();
                });
        }
    }

}
