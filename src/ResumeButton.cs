/*
 * Hides its parent panel, then calls the same pause toggle to resume play and plays the decide
 * sound.
 */
using UnityEngine;

public class ResumeButton : ButtonSceneGameBase
{
	public override void OnPointerClick()
	{
		base.OnPointerClick();
        transform.parent.gameObject.SetActive(false);
		sceneGame.PauseOrResume();
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Decide));
	}
}
