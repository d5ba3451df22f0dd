/*
 * Button that leaves a stage for stage selection. It plays the decide sound, turns on the
 * scene-change filter and waits one second. It then reads the current stage number from the
 * SceneStrideData object. If that stage has a story to follow and is not cleared, it stores the
 * story id and the next scene in SceneStrideData and loads AdvScene. Otherwise it loads
 * StageSelectScene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using ABPeggleAPI;
using ZENVARIA;

public class GoStageSelectButton : ButtonSceneGameBase
{
    private SceneStrideData sceneStrideData;
	public override void OnPointerClick()
	{
		base.OnPointerClick();
		// WaitForSeconds runs on scaled time, so resetting the scale to 1 makes the wait below
		// last one real second.
		Time.timeScale = 1.0f;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Decide));
		StartCoroutine(GoStageSelectCoroutine());
	}


    private IEnumerator GoStageSelectCoroutine()
    {
        GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);

        var sceneStrideDataObject = GameObject.Find("SceneStrideData");
        sceneStrideData = sceneStrideDataObject.GetComponent<SceneStrideData>();
        if (sceneStrideData != null)
        {
// ステージ番号
            var stageNumber = sceneStrideData.StageNumber;
            var stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);
            if (stageInfo != null)
            {
                // A negative afterADVId means no story follows the stage. The story also plays
                // only while isClear is false.
                if (stageInfo.afterADVId >= 0 && !stageInfo.isClear)
                {
                    // ストーリー開始
                    sceneStrideData.AdvPartId    = stageInfo.afterADVId;
                    sceneStrideData.NextSceneName= "StageSelectScene";
                    // Stage 210 leads to StartScene after its story, not to stage selection.
                    if (stageNumber == 210)
                    {
                        sceneStrideData.NextSceneName = "StartScene";
                    }
                    
                    SingletonMonoBehaviour<SceneStrideDataManager>.Instance.EnableSkipDestroyForceOnce();
                    Application.LoadLevel("AdvScene");
                    yield break;
                }
            } else {
                Debug.LogWarning("stageInfo is NULL");
            }
	    }
        // Reached when no story applies, when the stage info is null, or when no SceneStrideData
        // component is found.
        Application.LoadLevel("StageSelectScene");
	}
}
