/*
 * Sets up the stage select scene: unloads unused assets, starts the select BGM and fetches the
 * stage list from the server. The coroutine shows the start filter and loading indicator, waits
 * two seconds, calls GetStageList, then polls a flag cleared in the callback. On success it stores
 * the data in InfoManager, refreshes the stage scroll view, opens the news once and fades in. A
 * day change instead offers a return to StartScene, and a failure shows a popup that can retry the
 * whole fetch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageSelectScene : MonoBehaviour
{
	void Awake()
	{
		Resources.UnloadUnusedAssets();
		this.GetStageList();

		GameSound.PlayBGM(GameSound.BGM.Select);
	}

	/// <summary>
	/// インフォマネジャーへステージリストの取得
	/// </summary>
	private void GetStageList()
	{
		StartCoroutine(GetStageListCoroutine());
	}

	private IEnumerator GetStageListCoroutine()
	{
		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").gameObject.SetActive(true);

		LoadingIndicatorManager.Instance.StartLoad();
		yield return new WaitForSeconds(2.0f);
		// The callback reports back only through these locals; the loop below waits on the first
		// one.
		bool isDuringGetStageListProcess = true;
		bool isGetStageListResult = false;

		ABPeggleAPI.ABPeggleAPI_Game.GetStageList(this, delegate (ZENVARIA.ResponseData rd)
		{
			if(rd.IsSuccess())
			{
				// 日付が変更していたらタイトルへ
				bool isChangeDay = ((int)rd.Contents["is_change_day"].Get<long>() == 1 ? true : false);
				if(isChangeDay)
				{
					PopupWindowManager.Instance.Show(
						"日付が変わったのでタイトルに戻ります",
						PopupWindowRoot.Type.Ok,
						PopupWindowRoot.ATTR_BIT_DEFAULT,
						new PopupWindowRoot.ButtonDelegateObject(
							PopupWindowRoot.ButtonType.Ok,
							delegate ()
							{
								GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
								Application.LoadLevel("StartScene");
							}
						)
					);
				}
				else
				{
					isGetStageListResult = true;
					
					// 通信後データ処理
					InfoManager.Instance.SetJsonDataByGetStageListAPI(rd.json);
					
					// ステージ情報を反映
					GameObject.Find("Canvas").transform.FindChild("StageListRoot").FindChild("StageListScrollView").GetComponent<ScrollSnapSelector>().OnSuccededGetStageList();
					
					// お知らせ				
					this.News();
				}
			}
			else
			{
				isGetStageListResult = false;
			
				// Passing GetStageList as the retry action starts a fresh coroutine, while this
				// one ends through the failed-result branch.
				rd.OnFailedBasicPopup(this.GetStageList);	
				Debug.LogError("GetStageList:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
			}
			// ロードを抜けた
			isDuringGetStageListProcess = false;
		});
		
		while (isDuringGetStageListProcess)
		{
			yield return null;
		}

		LoadingIndicatorManager.Instance.EndLoad();

		if (!isGetStageListResult)
		{
			Debug.Log("StartGameCoroutine()を終了しました");
			yield break;
		}

		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").GetComponent<StartSceneFilterRoot>().StartFadeIn(1.5f);
	}

	private void News()
	{
		//フラグをtrueにしてお知らせダイアログを開く
		if(!InfoManager.Instance.NewsLineupInfo.isDisplayed)
		{
			GameObject.Find("Canvas").transform.FindChild("NewsRoot").gameObject.SetActive(true);
			InfoManager.Instance.NewsLineupInfo.isDisplayed = true;
		}
		else
		{
		}
	}
}
