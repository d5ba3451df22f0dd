/*
 * Runs the title screen. On startup it shows the saved display ID and the version, then fades in.
 * A tap checks for maintenance, then splits on whether a UserUniqueId is saved. With no saved ID,
 * the player is asked about account takeover or the terms, and agreeing creates a server user
 * whose IDs are saved locally. With a saved ID, the code logs in, flushes locally recorded item
 * use to the server, loads the initial game data, and picks the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZENVARIA;

public class TitleStartButton : MonoBehaviour {

	/// <summary>
	/// The start filter is activated here, and its fade-in is started only after the labels are
	/// filled at the end of Awake.
	/// </summary>
	void Awake() {
		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").gameObject.SetActive(true);
		GameSound.PlayBGM (GameSound.BGM.Title);
		//ユーザー情報を所得してユーザーIDのTextを変更します。
		LoadResult userLoadResult = SaveData.LoadFileKey(SaveData.Type.User, "UserDisplayId");
		// If no display ID is saved yet, as on a fresh install, the label is left as it is.
		if (userLoadResult.type == LoadResult.Type.Succeeded) {
			string userId = "ID:" + (string)userLoadResult.data ["UserDisplayId"];
			UnityUtil.ChangeUiTextText (GameObject.Find ("Canvas").transform.FindChild("MainRoot").FindChild ("UserIdText").gameObject,userId); 
		}

		//バージョン情報を変更 
		string version = "Ver." + Version.GetDisplayVersion ();
		UnityUtil.ChangeUiTextText (GameObject.Find ("Canvas").transform.FindChild("MainRoot").FindChild ("VersionText").gameObject,version); 
		// デフォルト処理実行終了
		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").GetComponent<StartSceneFilterRoot>().StartFadeIn(1.5f);
	}

	public void OnClick() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Decide));
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);

		// メンテナンスチェック
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
		// If the maintenance check fails, the popup gets no retry and the loading filter is
		// hidden, so the player can tap the button again.
		ABPeggleAPI.ABPeggleAPI_Start.CheckMaintenance(this, (ResponseData rd) => {
			SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
			if (rd.IsSuccess ()) {
				// メンテナンスを実行していない場合は、ゲーム開始処理を実行
				StartGame ();
			} else {
				rd.OnFailedBasicPopup();
				Debug.LogError ("CheckMaintenance:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
				GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
			}
		});
		

	}

	private void StartGame () {
		// Agreement means a saved UserUniqueId exists. Once ExecAgreementUserTerms saves one and
		// calls StartGame again, this takes the login branch.
		if( !IsAgreementUserTerms() ){
			// 規約未承諾のときの処理
			StartCoroutine( UserTermsCoroutine() );

		}else
		{
			StartCoroutine( StartGameCoroutine() );
		}
	}

	private IEnumerator UserTermsCoroutine () {
		// Waits one frame before showing the takeover question.
		yield return null;
		// プレイヤーが規約を承諾していない時は引き継ぎ確認画面へ遷移
		SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("他のアカウントを引き継いで始めますか？", PopupWindowRoot.Type.YesNo,PopupWindowRoot.ATTR_BIT_DEFAULT,
			new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Yes, ()=>{

				GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
				// Yes goes to the takeover scene. No hides the loading filter and opens the terms
				// panel, whose buttons are the OnClickUserTerm methods.
				Application.LoadLevel("AccountTakeoverScene");

			}) ,
			new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.No, ()=>{		
				GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
				GameObject.Find("Canvas").transform.FindChild("UserTermRoot").gameObject.SetActive(true);							

			})
		);	
	}

	public void OnClickUserTermYesButton () {
		GameSound.PlaySE (GameSound.SE.Decide);
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
		GameObject.Find("Canvas").transform.FindChild("UserTermRoot").gameObject.SetActive(false);
		// The loading filter stays on until NewUser answers. The failure branch there hides it
		// again.
		this.ExecAgreementUserTerms(); //ここで規約動意を取ることとする
	}

	public void OnClickUserTermNoButton () {
		GameSound.PlaySE (GameSound.SE.Cancel);
		GameObject.Find("Canvas").transform.FindChild("UserTermRoot").gameObject.SetActive(false);
	}

	private IEnumerator StartGameCoroutine () {
		// Swaps the loading filter for the scene-change filter for the rest of the sequence.
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
		GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
		yield return null;

		// ユーザ情報をローカルのファイルから取得
		LoadResult userLoadResult = null;
		userLoadResult = SaveData.LoadFileKey(SaveData.Type.User, "UserUniqueId");

		bool isDuringLoginProcess = true;
		bool isLoginResult = false;
		// StartGame reaches this coroutine only after the same key loaded successfully, so the
		// data is read here without checking its type.
		ABPeggleAPI.ABPeggleAPI_Start.Login(this, (string)userLoadResult.data ["UserUniqueId"], (ResponseData rd) => {

			if(rd.IsSuccess()){
				isLoginResult = true;
			}else{
				isLoginResult = false;
				rd.OnFailedBasicPopup( () => StartGame () );
				Debug.LogError ("GetStageList:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
			}
			isDuringLoginProcess = false;
		});
		// The callback and the coroutine share these captured locals. The coroutine polls once per
		// frame until the callback clears the busy flag.
		while(isDuringLoginProcess){
			Debug.Log("ログイン処理中");
			yield return null;
		}
		// On failure, the popup's retry calls StartGame, which restarts the whole sequence from
		// the agreement check.
		if(!isLoginResult) { 
			SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
			Debug.Log("StartGameCoroutine()を終了しました");
			yield break; 
		}

		// アイテムの個数の記憶
		int stageNumber = 1;
		int useFlameBulletNum = 0;
		int useDynamiteNum = 0;
		// Item use is stored as long values and narrowed to int. If the load failed, stage 1 and
		// zero counts are used.
		if(userLoadResult.type == LoadResult.Type.Succeeded) {
			stageNumber = (int)((long)userLoadResult.data ["UserUseItemStageId"]);
			useFlameBulletNum = (int)((long)userLoadResult.data ["UserUseItemCountFlameBullet"]);
			useDynamiteNum = (int)((long)userLoadResult.data ["UserUseItemCountDynamite"]);
		}
		// アイテム「発火ドングリ」使用有りなら、サーバに記憶した使用数をリセットしておく
		if (useFlameBulletNum > 0) {
			bool isDuringUseItemProcess = true;
			bool isUseItemResult = false;
			SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
			// Sends item code 4 with the stage and the count. On success the local counter is
			// zeroed and saved, so a later start does not send it again. On failure the coroutine
			// stops, and retry begins again at login.
			ABPeggleAPI.ABPeggleAPI_Game.UseItem(this, stageNumber, 4, useFlameBulletNum, (ResponseData rd) => {
				if(rd.IsSuccess()){
					userLoadResult.data ["UserUseItemCountFlameBullet"] = 0;
					SaveData.Save(userLoadResult);
					Debug.Log("UseItem4");
					isUseItemResult = true;
				}else{
					isUseItemResult = false;
					rd.OnFailedBasicPopup( () => StartGame () );
					Debug.LogError ("UseItem4:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
				}
				isDuringUseItemProcess = false;
			});
			while(isDuringUseItemProcess){
				yield return null;
			}
			SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
			if(!isUseItemResult) { 
				Debug.Log("StartGameCoroutine()を終了しました");
				yield break; 
			}
		}
		// アイテム「マグマバクハツダマ」使用有りなら、サーバに記憶した使用数をリセットしておく
		if (useDynamiteNum > 0) {
			bool isDuringUseItemProcess = true;
			bool isUseItemResult = false;
			SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
			// Same flow as above for item code 5. The StartLoad before each request is matched by
			// an EndLoad once the wait ends, on either outcome.
			ABPeggleAPI.ABPeggleAPI_Game.UseItem(this, stageNumber, 5, useDynamiteNum, (ResponseData rd) => {
				if(rd.IsSuccess()){
					userLoadResult.data ["UserUseItemCountDynamite"] = 0;
					SaveData.Save(userLoadResult);
					Debug.Log("UseItem5");
					isUseItemResult = true;
				}else{
					isUseItemResult = false;
					rd.OnFailedBasicPopup( () => StartGame () );
					Debug.LogError ("UseItem5:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
				}
				isDuringUseItemProcess = false;
			});
			while(isDuringUseItemProcess){
				yield return null;
			}
			SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
			if(!isUseItemResult) { 
				Debug.Log("StartGameCoroutine()を終了しました");
				yield break; 
			}
		}

		//続きをサーバから取得してStageInfoPoolにアタッチ
		Instantiate(Resources.Load (ResourcePath.PrefabSystem() + "MasterStageInfoAccessor"));

		yield return null;

		bool isDuringInitializeProcess = true;
		bool isInitializeResult = false;
		// The prefab is created one frame earlier. A successful Initialize response's JSON is then
		// loaded into InfoManager before any scene change.
		ABPeggleAPI.ABPeggleAPI_Game.Initialize(this, (ResponseData rd) => {
			if(rd.IsSuccess()){
				isInitializeResult = true;
				InfoManager.Instance.SetJsonDataByInitializeAPI(rd.json);
			}else{
				isInitializeResult = false;
				rd.OnFailedBasicPopup( () => StartGame () );
				Debug.LogError ("GetStageList:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
			}
			isDuringInitializeProcess = false;
		});
		while(isDuringInitializeProcess){
			yield return null;
		}
		if(!isInitializeResult) { 
			SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
			Debug.Log("StartGameCoroutine()を終了しました");
			yield break; 
		}

		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

		// The UserTutorialEnd key, which TutorialRoot writes, decides the route: without it, the
		// player goes to the story scene and then the tutorial; with it, the player goes to
		// purchase recovery or to stage select.
		if( userLoadResult.data.ContainsKey("UserTutorialEnd") ){
			if( IsNecessaryRecoverPurchase() ){
				// 購入の復元
				Application.LoadLevel ("RecoverPurchaseScene");
			}else{
				// ゲームメインへ
				Application.LoadLevel ("StageSelectScene");
			}
		}else{
			// AVG
			yield return new WaitForSeconds(1.0f);

			// Before loading, the shared scene data is set so the story scene plays part 0 without
			// recollection and then moves on to TutorialScene.
			SceneStrideData sceneStrideData = GameObject.Find("SceneStrideData").GetComponent<SceneStrideData>();
			sceneStrideData.AdvPartId = 0;
			sceneStrideData.NextSceneName = "TutorialScene";
			sceneStrideData.IsRecollection = false;
			Application.LoadLevel ("AdvScene");
		}
	}

	private bool IsAgreementUserTerms () {
		bool agreementFlag = false;
		LoadResult userLoadResult = SaveData.LoadFileKey(SaveData.Type.User, "UserUniqueId");
		if(userLoadResult.type == LoadResult.Type.Succeeded) {
			agreementFlag = true;
		}
		return agreementFlag;
	}

	private void ExecAgreementUserTerms () {
		// On success, the new IDs and zeroed item counters are saved under the user type, and
		// StartGame then finds the UUID. On failure, the popup retries this call and the loading
		// filter is hidden.
		ABPeggleAPI.ABPeggleAPI_Start.NewUser( this, (ResponseData rd) => {
			if(rd.IsSuccess()){

				string uuid = rd.json["contents"]["uuid"].Get<string>();
				string userId = rd.json["contents"]["user_id"].Get<string>();
				long isCreateUser = rd.json["contents"]["is_create_user"].Get<long>();

				Debug.Log("ユーザ作成に成功しました isCreateUser:" + isCreateUser + "    userId:" + userId);

				Dictionary<string, object> userdataDic = new Dictionary<string, object>();
				userdataDic.Add("UserUniqueId", uuid);
				userdataDic.Add("UserDisplayId", userId);
				// アイテムの使用情報を記憶しておく
				userdataDic.Add("UserUseItemStageId", 1);
				userdataDic.Add("UserUseItemCountFlameBullet", 0);
				userdataDic.Add("UserUseItemCountDynamite",0);
				SaveData.SaveBasic(userdataDic, SaveData.Type.User);
				Debug.Log("UUID、ユーザIDをファイルに保存しました");

				StartGame ();

			}else{
				rd.OnFailedBasicPopup(()=> ExecAgreementUserTerms ());
				GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
				Debug.LogError("ユーザ作成に失敗しました");
			}
		});
	}


	/// <summary>
	/// Returns true only when the purchase file loads, PGP_Grant equals "0", and a PGP_ProductId
	/// key is present.
	/// </summary>
	private bool IsNecessaryRecoverPurchase () {
		LoadResult loadResult = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
		Debug.Log ("loadResult.type = " + loadResult.type);
		if(loadResult.type == LoadResult.Type.Succeeded){
			string grant = (string)loadResult.data ["PGP_Grant"];
			if( grant.Equals( "0" ) ){
				Debug.Log ("grant = 0");
				bool enableProductId = loadResult.data.ContainsKey( "PGP_ProductId");
				if(enableProductId){
					Debug.Log ("enableProductId = true");
					return true;
				}
			}
		}
		return false;
	}


}
