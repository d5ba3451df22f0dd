/*
 * Returns to the title screen. A click plays the decide sound, shows the scene-change filter,
 * waits one second and then loads StartScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class StageSelectTitleButton : ButtonBase
{
    public override void OnPointerClick()
    {
        base.OnPointerClick();

        GameSound.PlaySE(GameSound.SE.Decide);

        StartCoroutine(GoTitle());
    }

    private IEnumerator GoTitle()
    {
        GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
        yield return new WaitForSeconds(1);

        SceneManager.LoadScene("StartScene");
    }
}
