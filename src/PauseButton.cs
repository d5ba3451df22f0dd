/*
 * In-game button that toggles pause through the scene's game controller and plays the decide
 * sound.
 */
using UnityEngine;

// ゲーム中表示中のポーズボタン
public class PauseButton : ButtonSceneGameBase
{
	private void Update ()
	{
        if (SingletonMonoBehaviour<SkillManager>.Instance.CurrentPhase != SkillManager.Phase.Initialized) {
            return;
        }
	}

	public override void OnPointerClick()
	{
		base.OnPointerClick();
		sceneGame.PauseOrResume();
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Decide));
	}
}
