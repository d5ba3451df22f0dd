/*
 * Toggles dynamite aiming. A click in DYNAMITE returns to PLAY_OPERATE and hides the ignition
 * root. A click in PLAY_OPERATE with no bullet in flight enters DYNAMITE and shows it. Other
 * states ignore the click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class DynamiteButton : ButtonSceneGameBase
{
  public GameObject dynamiteIgnitionRoot;
  
  public override void OnPointerClick()
  {
    base.OnPointerClick();
    
    Debug.Log("ダイナマイトボタン");
    
    if(sceneGame.SceneState == SceneGame.STATE.DYNAMITE)
    {
      sceneGame.SceneState = SceneGame.STATE.PLAY_OPERATE;
      dynamiteIgnitionRoot.SetActive(false);
    }//    if(sceneGame.SceneState == SceneGame.STATE.DYNAMITE)
    else if(sceneGame.SceneState == SceneGame.STATE.PLAY_OPERATE && ! sceneGame.CheckIsShooting())
    {
      sceneGame.SceneState = SceneGame.STATE.DYNAMITE;
      dynamiteIgnitionRoot.SetActive(true);
    }//    else if(sceneGame.SceneState == SceneGame.STATE.PLAY_OPERATE)
  }
}
