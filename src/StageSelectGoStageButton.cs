/*
 * Starts a stage from the selection held in the SceneStrideData component on
 * sceneStrideDataGameObject, which must be filled before the click. It shows the scene-change
 * filter and waits a second. In mock mode it then deducts the chosen boost items locally;
 * otherwise it calls the server Start API and polls until its callback runs. On success it stores
 * the chosen character and stage in Temp save data and updates the User save. It then loads
 * AdvScene for an uncleared stage that has a pre-stage story, and StageCommon for any other stage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class StageSelectGoStageButton : ButtonBase
{
    public GameObject sceneStrideDataGameObject;

    /// <summary>
    /// This scene is loaded directly, or handed to the ADV scene through
    /// SceneStrideData.NextSceneName as the scene to load after the story.
    /// </summary>
    private string nextSceneName = "StageCommon";

    public override void OnPointerClick()
    {
        base.OnPointerClick();
        GoStage();
    }

    /// <summary>
    /// Public, and passed as the retry action to the failure popup, so a retry reruns the whole
    /// sequence, including the filter and the one-second wait.
    /// </summary>
    public void GoStage()
    {
        StartCoroutine(GoStageCoroutine());
    }

    private IEnumerator GoStageCoroutine()
    {
        SceneStrideData sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();

        GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
        yield return new WaitForSeconds(1);

        if (MyDebug.IsMock())
        {
            // Mock mode only decrements each selected item count on the client, with no server
            // call and no check that the count is above zero.
            if (sceneStrideData.UseBulletPlus) InfoManager.Instance.UserInfo.itemBulletPlusCount--;
            if (sceneStrideData.UseSkillPlus) InfoManager.Instance.UserInfo.itemSkillPlusCount--;
            if (sceneStrideData.UseTrophyPlus) InfoManager.Instance.UserInfo.itemTrophyPlusCount--;
        }
        else
        {
            // Start API call
            //========================================
            SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();

            // Both locals are captured by the callback. The loop below polls isDuringStartProcess
            // every frame until the callback clears it, which makes the asynchronous API call a
            // sequential step in this coroutine.
            bool isDuringStartProcess = true;
            bool isStartResult = false;

            ABPeggleAPI.ABPeggleAPI_Game.Start(
                this,
                sceneStrideData.StageNumber,
                sceneStrideData.CharaData.CharaId,
                sceneStrideData.UseBulletPlus,
                sceneStrideData.UseSkillPlus,
                sceneStrideData.UseTrophyPlus,
                (ZENVARIA.ResponseData rd) =>
                {
                    if (rd.IsSuccess())
                    {
                        isStartResult = true;
                    }
                    else
                    {
                        isStartResult = false;
                        // Status 800 shows the server's message with an Ok button that hides the
                        // scene-change filter again. Every other failure shows the standard
                        // failure popup with GoStage as its retry action.
                        if (rd.statusCode == 800)
                        {
                            SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(rd.ErrorMessage, PopupWindowRoot.Type.Ok,
                                delegates: new PopupWindowRoot.ButtonDelegateObject[] {
                                new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, delegate() {
                                GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(false);
                                })
                            });
                        }
                        else
                        {
                            rd.OnFailedBasicPopup(GoStage);
                        }
                        Debug.LogError("Start:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
                    }
                    // Cleared on both success and failure, so the wait loop always ends once the
                    // callback has run.
                    isDuringStartProcess = false;
                }
            );

            while (isDuringStartProcess == true)
            {
                yield return null;
            }

            SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

            // On failure nothing is saved and no scene is loaded; the popup raised in the callback
            // decides what happens next.
            if (isStartResult == false)
            {
                Debug.Log("StartGameCoroutine()を終了しました");
                yield break;
            }
            // End API call
            //========================================
        }

        // 選択されたキャラクターを一時保存
        {
            // Upserts the value: a missing file gets a new dictionary, a missing key is added, and
            // an existing key is overwritten. Any other load result skips the save. The id is
            // stored as an int, not as the enum.
            CharacterData.Id lastSelectedCharacterId = sceneStrideData.CharaData.CharaId;
            LoadResult loadResult = SaveData.LoadFileKey(SaveData.Type.Temp, "LastSelectedCharacterId");
            bool isNecessarySave = false;
            if (loadResult.type == LoadResult.Type.NotFoundFile)
            {
                loadResult.data = new Dictionary<string, object>();
                loadResult.data.Add("LastSelectedCharacterId", (int)lastSelectedCharacterId);
                isNecessarySave = true;
            }
            else if (loadResult.type == LoadResult.Type.NotFoundKey)
            {
                loadResult.data.Add("LastSelectedCharacterId", (int)lastSelectedCharacterId);
                isNecessarySave = true;
            }
            else if (loadResult.type == LoadResult.Type.Succeeded)
            {
                loadResult.data["LastSelectedCharacterId"] = (int)lastSelectedCharacterId;
                isNecessarySave = true;
            }
            if (isNecessarySave == true) SaveData.Save(loadResult);
        }

        // 選択されたステージを一時保存
        {
            // Same upsert for the stage number under its own Temp key.
            int lastSelectedStageId = sceneStrideData.StageNumber;
            LoadResult loadResult = SaveData.LoadFileKey(SaveData.Type.Temp, "LastSelectedStageId");
            bool isNecessarySave = false;
            if (loadResult.type == LoadResult.Type.NotFoundFile)
            {
                loadResult.data = new Dictionary<string, object>();
                loadResult.data.Add("LastSelectedStageId", lastSelectedStageId);
                isNecessarySave = true;
            }
            else if (loadResult.type == LoadResult.Type.NotFoundKey)
            {
                loadResult.data.Add("LastSelectedStageId", lastSelectedStageId);
                isNecessarySave = true;
            }
            else if (loadResult.type == LoadResult.Type.Succeeded)
            {
                loadResult.data["LastSelectedStageId"] = lastSelectedStageId;
                isNecessarySave = true;
            }
            if (isNecessarySave == true) SaveData.Save(loadResult);
        }

        // ゲーム開始上で未保管データを保存
        {
            // Unlike the two Temp blocks, this one only overwrites the key when the User load
            // succeeds; a missing file or key means nothing is written.
            int useItemStageId = sceneStrideData.StageNumber;
            LoadResult loadResult = SaveData.LoadFileKey(SaveData.Type.User, "UserUseItemStageId");
            if (loadResult.type == LoadResult.Type.Succeeded)
            {
                loadResult.data["UserUseItemStageId"] = useItemStageId;
                SaveData.Save(loadResult);
            }
        }


        StageInfo stageInfo = InfoManager.Instance.GetStageInfo(sceneStrideData.StageNumber);
        // Example: beforeADVId 3 on an uncleared stage sets AdvPartId to 3 and loads AdvScene. A
        // negative id, or a cleared stage, goes straight to StageCommon.
        if (stageInfo.beforeADVId >= 0 && !stageInfo.isClear)
        {
            sceneStrideData.AdvPartId = stageInfo.beforeADVId;
            sceneStrideData.NextSceneName = nextSceneName;
            SceneManager.LoadScene("AdvScene");
            yield break;
        }
        SceneManager.LoadScene(nextSceneName);
    }
}
