/*
 * Button that plays the decide sound, turns on the scene-change filter, waits one second and then
 * loads AdvSelectScene. Before loading, it reads the stage number from the SceneStrideData object
 * and looks up that stage's info.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

// 前のシーンに戻る
public class GoAdvSelectButton : ButtonBase
{
    private SceneStrideData sceneStrideData;
    private string nextSceneName = "AdvSelectScene";
	public override void OnPointerClick()
	{
		base.OnPointerClick();
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Decide));
		StartCoroutine(GoAdvSelectCoroutine());
	}

    private IEnumerator GoAdvSelectCoroutine()
    {
        // The filter is found by name under the object named Canvas, so if either is missing this
        // line throws.
        GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
        // The scene is replaced only after this one-second wait, so the filter stays on screen
        // during it.
        yield return new WaitForSeconds(1.0f);

        var sceneStrideDataObject = GameObject.Find("SceneStrideData");
        sceneStrideData = sceneStrideDataObject.GetComponent<SceneStrideData>();
        if (sceneStrideData != null)
        {
// ステージ番号
            var stageNumber = sceneStrideData.StageNumber;
            var stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);
	    }
        Application.LoadLevel(nextSceneName);
	}
}
