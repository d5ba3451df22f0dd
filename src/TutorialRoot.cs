/*
 * Runs the tutorial image pager. Every frame, the previous and next buttons are shown or hidden
 * according to the scroll view's current page. The go-to-stage button marks the tutorial as
 * finished in the saved user data, then loads stage select.
 */
using UnityEngine;
using System.Collections;
using ZENVARIA;
using System;

public class TutorialRoot : MonoBehaviour {
	
	private ScrollRectSnapExtend scroll;

	private GameObject prevObj;
	private GameObject nextObj;

	// Use this for initialization
	void Start 	 () {
		scroll = transform.FindChild("TutorialImageScrollView").GetComponent<ScrollRectSnapExtend>();
		prevObj = transform.FindChild("PrevButton").gameObject;
		nextObj = transform.FindChild("NextButton").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if(scroll != null){
			int index = scroll.GetHorizontalIndex();
			// The first page hides Prev and the last page hides Next. With a single page, index 0
			// matches the first branch, so Next stays visible.
			if(index == 0){
				prevObj.SetActive(false);
				nextObj.SetActive(true);
			}else if(index == scroll.horizontalPageCnt - 1){
				prevObj.SetActive(true);
				nextObj.SetActive(false);
			}else{
				prevObj.SetActive(true);
				nextObj.SetActive(true);
			}
		}
	}

	public void OnClickGoStageButton(){
		GameSound.PlaySE( GameSound.SE.Decide);
		StartCoroutine(GoStageSelectCoroutine());
	}

	IEnumerator GoStageSelectCoroutine () {
		GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();

		LoadResult userLoadResult = null;
		// ユーザ情報をローカルのファイルから取得
		userLoadResult = SaveData.LoadFileKey(SaveData.Type.User, "UserUniqueId");
		// Only the key's presence matters, because the title screen checks it with ContainsKey.
		// The record is saved before the scene loads.
		userLoadResult.data.Add( "UserTutorialEnd", "1" );
		SaveData.Save(userLoadResult);

		Application.LoadLevel ("StageSelectScene");
	}

}
