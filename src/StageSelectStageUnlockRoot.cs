/*
 * Drives a stage-unlock panel. Each time the panel is enabled it loads the current stage's info
 * and shows three unlock routes: remaining lock time, emblem count against the required count, and
 * gem price. The timer text is refreshed every frame. Each button stores an unlock type, and
 * UnlockStage sends it to the server. On success, local stage info and the stage list are updated
 * and the panel closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZENVARIA;

public class StageSelectStageUnlockRoot : MonoBehaviourBase {

	public GameObject sceneStrideDataGameObject;

	private SceneStrideData sceneStrideData; 

	private StageInfo stageInfo;

	//ステージの解除方法(1:封鎖時間、2:ゴールドつちくれ、3:エンブレム)
	private int unlockType;

	/// <summary>
	/// The cached component must be set here, because OnEnable reads it and Unity runs Awake before
	/// OnEnable.
	/// </summary>
	private void Awake() {
		sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();
	}

	// Use this for initialization
	void Start() {

	}

	/// <summary>
	/// Runs on every enable, so reopening the panel picks up whichever stage number is current at
	/// that moment.
	/// </summary>
	private void OnEnable(){

		//ステージ番号を取得
		int stageNumber = sceneStrideData.StageNumber;

		//ステージ情報を取得
		this.stageInfo = InfoManager.Instance.GetStageInfo (stageNumber);

		//封鎖時間
		string time = this.stageInfo.GetUnlockRestTimeForDisp();
		UnityUtil.ChangeUiTextText (this.transform.FindChild ("Time").FindChild ("Text").gameObject, time);

		//エンブレム
		string emblem = "獲得" + InfoManager.Instance.GetTotalEmblemCount () + "/必要" + this.stageInfo.unLockEmblemCount;
		UnityUtil.ChangeUiTextText (this.transform.FindChild ("Emblem").FindChild ("Text").gameObject, emblem);

		//ゴールドつちくれ
		string gem = "" + this.stageInfo.unLockGemPrice;
		UnityUtil.ChangeUiTextText (this.transform.FindChild ("Gem").FindChild ("Text").gameObject, gem);
	}

	// Update is called once per frame
	void Update() {
		// stageInfo stays null until the first OnEnable, which keeps this refresh from running
		// earlier.
		if(stageInfo != null){
			string time = this.stageInfo.GetUnlockRestTimeForDisp();
			UnityUtil.ChangeUiTextText (this.transform.FindChild ("Time").FindChild ("Text").gameObject, time);
		}
	}

	/// <summary>
	/// Unlock type codes are 1 for time, 2 for gold, and 3 for emblem. Time and emblem send the
	/// request immediately.
	/// </summary>
	public void OnClickTimeButton(){
		unlockType = 1;
		this.UnlockStage();
	}

	public void OnClickEmblemButton(){
		unlockType = 3;
		this.UnlockStage();
	}

	/// <summary>
	/// The type is set before the confirmation popup, and only OK calls UnlockStage. Cancel sends
	/// nothing but leaves unlockType at 2.
	/// </summary>
	public void OnClickGemButton(){
		unlockType = 2;
		string text = "金のつちくれを" + this.stageInfo.unLockGemPrice + "個消費してステージの封鎖を解除しますか？";
		text += "  ※一定時間経過するか、エンブレムを集めることでも封鎖の解除を行うことが出来ます。";
		SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowOkCancelOnCancelCloseTouchGuardPanel (
			text, new PopupWindowRoot.ButtonDelegateObject[]{ new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, this.UnlockStage)}
		);
	}

	/// <summary>
	/// Shows the loading filter and indicator. The response callback hides both again on success
	/// and on failure alike.
	/// </summary>
	private void UnlockStage () {
		// アンロードしないオブジェクトに対してローディングエフェクトを適用
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();

		ABPeggleAPI.ABPeggleAPI_Game.UnlockStage(this, this.stageInfo.stageNumber, this.unlockType,
			(ResponseData rd) => {
				if (rd.IsSuccess()) {
					SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("ステージの封鎖を解除しました。",PopupWindowRoot.Type.Ok);
					this.gameObject.SetActive(false);

					// ロードされているステージ情報の解放フラグ、リセット日時を更新する
					InfoManager.Instance.GetStageInfo (this.stageInfo.stageNumber).isUnlock = true;
					InfoManager.Instance.SetUserBase (rd.Contents);

					// ロードされているリスト情報の更新(ステージオープン表示を更新する)
					GameObject.Find ("Canvas").transform.FindChild ("StageListRoot").FindChild ("StageListScrollView").GetComponent<ScrollSnapSelector> ().OnSuccededUnlockStage ();

				} else {
					// The failure popup is given UnlockStage itself, which reuses the current
					// stageInfo and unlockType.
					rd.OnFailedBasicPopup(UnlockStage);
				}

				// アンロードしないオブジェクトに対してローディングエフェクトを適用解除
				GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
				SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();	
			}
		);

	}
}
