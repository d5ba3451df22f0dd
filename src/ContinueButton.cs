/*
 * Lets the player spend gems to continue a stage. A click compares the gem total with the continue
 * price and either asks for confirmation or offers the gem shop. Confirming calls Continue, which
 * in mock mode resumes SceneGame directly and otherwise calls the Continue API. The API callback
 * either applies the returned user data and resumes, or shows an error popup that leads to the
 * shop or to a retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ABPeggleAPI;
using ZENVARIA;

public class ContinueButton : ButtonSceneGameBase
{
  public override void OnPointerClick()
  {
    base.OnPointerClick();
    
    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Tap), -1);

    // Equal counts as enough, e.g. 5 gems for a price of 5 leads to the confirmation popup.
    if(InfoManager.Instance.UserInfo.GemSum >= InfoManager.Instance.ContinueGemPrice){
      string message = "金のつちくれを" + InfoManager.Instance.ContinueGemPrice + "個消費してコンティニューしますか？";
      message += "\r\n金のつちくれ所持数:" + InfoManager.Instance.UserInfo.GemSum;
      SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowOkCancelOnCancelCloseTouchGuardPanel(message, new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, () => {
          Continue();
      }));
    }//if(InfoManager.Instance.UserInfo.GemSum >= InfoManager.Instance.ContinueGemPrice){
    else{

      string message = "金のつちくれが足りません。 金のつちくれ購入画面を開きますか？ 金のつちくれ所持数:" + InfoManager.Instance.UserInfo.GemSum;
      SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(message, PopupWindowRoot.Type.OkCancel, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, () => {
          GameObject canvas = GameObject.Find("Canvas");
          // The gem shop is opened by activating BuyGemListRoot under the object named "Canvas".
          canvas.transform.FindChild("BuyGemListRoot").gameObject.SetActive(true);
      }));
    }
  }

  /// <summary>
  /// コンティニューを行います。
  /// </summary>
  private void Continue(){
    if (MyDebug.IsMock()) {
      sceneGame.Continue(false);
    } else {
      StartCoroutine(ContinueCoroutine());
    }
  }

  private IEnumerator ContinueCoroutine(){
    int stageNumber = SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.StageNumber;
    // The result arrives through this callback whenever the API finishes, not when the coroutine
    // resumes.
    ABPeggleAPIBase.APIFinishedDelegete apiFinishedDelegete = (ZENVARIA.ResponseData rd) => {
      if(rd.IsSuccess()){
        int beforeDynamite = InfoManager.Instance.UserInfo.itemDynamiteCount;
        int beforeFlame = InfoManager.Instance.UserInfo.itemFlameBulletCount;
        
        // The item counts are read before SetUserBase overwrites the user data, so the local
        // values can be put back afterwards.
        InfoManager.Instance.SetUserBase(rd.Contents);
        
        //　Continue API で帰ってくる所有アイテム数はローカルデータが同期されていない場合は、更新げ整合性が合わないので、保持していた数値を再設定する。
        InfoManager.Instance.UserInfo.itemDynamiteCount = beforeDynamite;
        InfoManager.Instance.UserInfo.itemFlameBulletCount = beforeFlame;
        
        sceneGame.Continue(false);
      }else{

        if(rd.statusCode == 800){//  StatusCode：800(金のつちくれ不足エラー)
          SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(rd.ErrorMessage, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, () => {
              string message = "金のつちくれ購入画面を開きますか？ 金のつちくれ所持数:" + InfoManager.Instance.UserInfo.GemSum;
              SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(message, PopupWindowRoot.Type.OkCancel, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, () => {
                  GameObject canvas = GameObject.Find("Canvas");
                  canvas.transform.FindChild("BuyGemListRoot").gameObject.SetActive(true);
              }));
          }));
        }else{
          // Retry re-enters Continue, which starts a new coroutine and a new API call.
          SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowRetryTitle(rd.ErrorMessage, new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, Continue));
        }
        Debug.LogError("Continue:Error:" + rd.statusCode + ":" + rd.ErrorMessage);
      }
      return;
    };//APIFinishedDelegete apiFinishedDelegete = (ZENVARIA.ResponseData rd) => {
    ABPeggleAPI_Game.Continue(this, stageNumber, apiFinishedDelegete);
      
    // The coroutine waits only one frame after starting the call; all later handling happens in
    // the callback.
    yield return null;
  }

}
