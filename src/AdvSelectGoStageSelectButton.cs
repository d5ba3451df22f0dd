/*
 * Returns from the story replay list to stage select. It plays the decide sound, shows the
 * scene-change cover, waits one second, resets the list scroll position kept by AdvSelectManager
 * and loads the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// ステージセレクトに戻るボタン
/// </summary>
public class AdvSelectGoStageSelectButton : ButtonBase 
{
	private	string	nextSceneName	= "StageSelectScene";	// 移行先のシーン名
	
	public override void OnPointerClick()
	{
		base.OnPointerClick();

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( GameSound.GetAudioClipName( GameSound.SE.Decide ) , -1);

		StartCoroutine( GoStageSelectCoroutine() );
	}
	

	IEnumerator GoStageSelectCoroutine()
	{
		GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
		
		yield return new WaitForSeconds(1.0f);

		AdvSelectManager.Instance.ResetAdvSelectScrollPos();

		Application.LoadLevel(nextSceneName);
	}
}
