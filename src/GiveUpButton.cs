/*
 * Abandons the stage after confirmation. The coroutine unpauses the game, shows the scene-change
 * filter and reads the stage and used item counts from the user save file. It then reports used
 * flame and dynamite items to the server one after the other before loading the stage select
 * scene. Each report waits for its callback, and a failure shows a popup whose retry restarts the
 * whole sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ABPeggleAPI;
using ZENVARIA;
public class GiveUpButton : ButtonSceneGameBase
{
  public override void OnPointerClick()
  {
    base.OnPointerClick();

    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Decide), -1);

    string message = "このステージをあきらめて、ステージ選択へ戻ります。 このステージをあきらめた場合、これまでに使用したアイテムは戻ってきませんがよろしいですか？";
    SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(message, PopupWindowRoot.Type.OkCancel, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, GoStageSelect));
  }

  private void GoStageSelect()
  {
    StartCoroutine(GoStageSelectCoroutine());
  }

  private IEnumerator GoStageSelectCoroutine(){

    Time.timeScale = 1.0f;//　ポーズ状態を解除する。

    GameObject canvasGameObject = GameObject.Find("Canvas");//　キャンバス
    
    //　画面変更演出
    canvasGameObject.transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
    
    //　ステージ番号、炎・ダイナマイトの使用アイテム数を取得する。
    //　ゲームクリア・ゲームオーバー時のアイテム購入を行っていない状態で、取ってくる
    
    int stageNumber = 1;    
    int useFlameBulletNum = 0;
    int useDynamiteNum = 0;

    // If the file does not load, stage 1 and zero counts are kept and no item calls are made.
    LoadResult loadResult = SaveData.LoadFile (SaveData.Type.User);
    if (loadResult.type == LoadResult.Type.Succeeded) {
      // The values are stored boxed as long, and unboxing must use the exact type, so each is
      // unboxed to long and then narrowed to int.
      stageNumber = (int)((long)loadResult.data ["UserUseItemStageId"]);
      useFlameBulletNum = (int)((long) loadResult.data ["UserUseItemCountFlameBullet"]);
      useDynamiteNum = (int)((long) loadResult.data ["UserUseItemCountDynamite"]);
    }

    //　使用していた炎アイテムを買う
    //　4 炎
    if(useFlameBulletNum > 0){
      
      bool isDuringUseItemProcess = true;
      bool isUseItemResult = false;
      
      SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
      
      ABPeggleAPIBase.APIFinishedDelegete flameBulletDelegete = 
      (ZENVARIA.ResponseData rd) => {
        if(rd.IsSuccess()){
          
          //　成功したらファイルが保持しているものを０に設定する。
          loadResult.data ["UserUseItemCountFlameBullet"] = 0;
          // Saving the zeroed count at once means a retry after a later failure, such as the
          // dynamite call, reads 0 flame items and skips that call.
          SaveData.Save(loadResult);
          
          Debug.Log("UseItem4");
          isUseItemResult = true;
        }else{

          isUseItemResult = false;          
          // The popup's action is GoStageSelect, so retrying starts a fresh coroutine from the
          // top.
          rd.OnFailedBasicPopup(new PopupWindowRoot.ButtonDelegateObject.Delegate(GoStageSelect));
          Debug.LogError("UseItem4:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
        }
        
        isDuringUseItemProcess = false;
      };

      ABPeggleAPI_Game.UseItem(this, stageNumber, 4, useFlameBulletNum, flameBulletDelegete);
      
      // Polls once per frame until the callback clears the flag, with the loading indicator shown
      // meanwhile.
      while(isDuringUseItemProcess){
        yield return null;
      }
      
      SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
      
      // On failure the coroutine stops here and the scene is not changed; the popup drives any
      // retry.
      if(!isUseItemResult){
        Debug.Log("StartGameCoroutine()を終了しました");
        yield break;
      }
    }//    if(useFlameBulletNum > 0){

    
    //　使用していたダイナマイトアイテムを買う
    //　5 ダイナマイト
    if(useDynamiteNum > 0){
      
      bool isDuringUseItemProcess = true;
      bool isUseItemResult = false;
      
      SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
      
      ABPeggleAPIBase.APIFinishedDelegete dynamiteDelegete = 
      (ZENVARIA.ResponseData rd) => {
        if(rd.IsSuccess()){

          //　成功したらファイルが保持しているものを０に設定する。
          loadResult.data ["UserUseItemCountDynamite"] = 0;
          SaveData.Save(loadResult);
          
          Debug.Log("UseItem5");
          isUseItemResult = true;
        }else{
          isUseItemResult = false;
          rd.OnFailedBasicPopup(new PopupWindowRoot.ButtonDelegateObject.Delegate(GoStageSelect));
          Debug.LogError("UseItem5:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
        }
        
        isDuringUseItemProcess = false;
      };

      ABPeggleAPI_Game.UseItem(this, stageNumber, 5, useDynamiteNum, dynamiteDelegete);
      
      while(isDuringUseItemProcess){
        yield return null;
      }
      
      SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
      
      if(!isUseItemResult){
        Debug.Log("StartGameCoroutine()を終了しました");
        yield break;
      }
    }//    if(useDynamiteNum > 0){

    // Waits one second after the filter is shown before loading the stage select scene.
    yield return new WaitForSeconds(1f);
    Application.LoadLevel("StageSelectScene");
  }//  private IEnumerator GoStageSelectCoroutine(){
}
