/*
 * Button that restarts the same stage. It clears the three item-plus flags in the shared
 * SceneStrideData, shows the scene-change filter and waits one second. In mock mode it only
 * adjusts local item counts before loading StageCommon. Otherwise it calls the game-start API with
 * the stage, the character and the item flags. It then polls each frame for a flag that the
 * callback sets, and loads the scene only if the start succeeded. Status 800 opens a chain of
 * popups offering to refill hearts with gems or to open the gem shop. Other failures show a
 * standard popup whose button runs the whole sequence again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using ABPeggleAPI;
using ZENVARIA;

public class OneMoreSameStageButton : ButtonSceneGameBase
{
    /// <summary>
    /// Loaded at the end of the coroutine, after mock processing or after a successful start.
    /// </summary>
    private string nextSceneName = "StageCommon";
	public override void OnPointerClick()
	{
		base.OnPointerClick();
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Decide));

        OneMoreSameStage();
	}

    /// <summary>
    /// Also passed as the retry delegate of the failure popup, so a retry starts a fresh coroutine
    /// from the top.
    /// </summary>
    private void OneMoreSameStage()
    {
        StartCoroutine(OneMoreSameStageCoroutine());
    }
    private IEnumerator OneMoreSameStageCoroutine()
    {
        // Runs at the start of every attempt, including retries started from the failure popup.
        SingletonMonoBehaviour<SceneStrideDataManager>.Instance.EnableSkipDestroyForceOnce();
        var sceneStrideData = SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data;
        
        // アイテムPlus
        sceneStrideData.UseBulletPlus   = false;
        sceneStrideData.UseSkillPlus    = false;
        sceneStrideData.UseTrophyPlus   = false;

        GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);

        // In mock mode no server call is made, and the scene loads right after the local counts
        // are handled.
        if (MyDebug.IsMock()) {
            // アイテムPlus
            if (sceneStrideData.UseBulletPlus) {
                InfoManager.Instance.UserInfo.itemBulletPlusCount--;
            }
            if (sceneStrideData.UseSkillPlus) {
                InfoManager.Instance.UserInfo.itemSkillPlusCount--;
            }
            if (sceneStrideData.UseTrophyPlus) {
                InfoManager.Instance.UserInfo.itemTrophyPlusCount--;
            }
        } else {
            // The indicator started here is ended once the callback has cleared
            // isDuringStartProcess, on success and on failure alike.
            SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();

            // The callback clears isDuringStartProcess and sets isStartResult. The loop below
            // polls the first flag once per frame, and the second decides whether the scene load
            // goes ahead.
            bool isDuringStartProcess = true;
            bool isStartResult = false;
            ABPeggleAPI_Game.Start(this, sceneStrideData.StageNumber, sceneStrideData.CharaData.CharaId,
                // アイテムPlus
                sceneStrideData.UseBulletPlus,
                sceneStrideData.UseSkillPlus,
                sceneStrideData.UseTrophyPlus,
                new ABPeggleAPIBase.APIFinishedDelegete((ResponseData rd) => {
                    if (rd.IsSuccess()) {
                        isStartResult = true;
                    } else {
                        isStartResult = false;

                        // Ex.ハートがないときはConfirm画像を出す
                        if (rd.statusCode == 800) {
                            // For status 800 the server message is shown first. Its Ok hides the
                            // scene-change filter and asks whether to spend HeartChargeGemPrice
                            // gems to refill all hearts.
                            SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(rd.ErrorMessage,
                                PopupWindowRoot.Type.Ok,
                                PopupWindowRoot.ATTR_BIT_DEFAULT,
                                new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, () => {
                                        GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(false);
                                        // The question gives the refill price, and after a CR LF
                                        // the number of gems currently held.
                                        var sentence = "金のつちくれを" + InfoManager.Instance.HeartChargeGemPrice + "個消費してハートを全回復しますか？";
                                        sentence += "\r\n金のつちくれ所持数:" + InfoManager.Instance.UserInfo.GemSum;
                                        SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(sentence,
                                            PopupWindowRoot.Type.YesNo,
                                            PopupWindowRoot.ATTR_BIT_DEFAULT,
                                            new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Yes, () => {
                                                // The check uses the cached user info before any
                                                // purchase call. For example, 12 gems against a
                                                // price of 5 goes on to BuyItem, while 3 against 5
                                                // shows the shop prompt.
                                                if (
                                                    // 金のつちくれが足りているか？
                                                    InfoManager.Instance.UserInfo.GemSum >= InfoManager.Instance.HeartChargeGemPrice)
                                                {
                                                    // Buys the item at HeartShopIndex. On success the
                                                    // returned contents replace the cached user base,
                                                    // which updates the gem count. The stage is not
                                                    // started on this path, so the button must be
                                                    // pressed again.
                                                    ABPeggleAPI_Shop.BuyItem(this,
                                                        InfoManager.Instance.HeartShopIndex,
                                                        new ABPeggleAPIBase.APIFinishedDelegete((ResponseData rd2) => {
                                                            if (rd2.IsSuccess()) {
                                                                InfoManager.Instance.SetUserBase(rd2.Contents);
                                                                SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("ハートを回復しました",
                                                                    PopupWindowRoot.Type.Ok,
                                                                    PopupWindowRoot.ATTR_BIT_DEFAULT);
                                                            } else {
                                                                rd2.OnFailedBasicPopup(null);
                                                                Debug.LogError("BuyItem:Error:"+rd2.statusCode+":"+rd2.ErrorMessage);
                                                            }
                                                    }));
                                                } else {
                                                    // Ex.金のつちくれが足りないときはConfirmを出す
                                                    var sentenceGemTukurekuro = "金のつちくれが足りません。"+
                                                        " 金のつちくれ購入画面を開きますか？"+
                                                        " 金のつちくれ所持数:" + InfoManager.Instance.UserInfo.GemSum;
                                                    // Only the Ok button has an action here: it
                                                    // activates the gem purchase list under Canvas.
                                                    SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(sentenceGemTukurekuro,
                                                        PopupWindowRoot.Type.OkCancel,
                                                        PopupWindowRoot.ATTR_BIT_DEFAULT,
                                                        new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, () => {
                                                            // 金のつちくれ購入ポップアップを出す
                                                            GameObject.Find("Canvas").transform.FindChild("BuyGemListRoot").gameObject.SetActive(true);
                                                        }));
                                                }
                                            }));
                                }));
                        } else {
                            // Other failures show the standard popup. Its button calls
                            // OneMoreSameStage, which starts a new coroutine while this one ends
                            // below.
                            rd.OnFailedBasicPopup(new PopupWindowRoot.ButtonDelegateObject.Delegate(OneMoreSameStage));
                        }
                        // Logged for every failure, status 800 included.
                        Debug.LogError("Start:Error:"+rd.statusCode+":"+rd.ErrorMessage);
                    }
                    // Cleared on both branches, so the wait loop exits as soon as the callback has
                    // run.
                    isDuringStartProcess = false;
                }));
            // If the callback never arrives, this loop keeps waiting and the loading indicator
            // stays on.
            while (isDuringStartProcess) {
                yield return null;
            }

            SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

            // Start()に失敗してたらここで終わり
            if (!isStartResult) {
                Debug.Log("StartGameCoroutine()を終了しました");
                yield break;
            }
        }
        Application.LoadLevel(nextSceneName);
    }
}
