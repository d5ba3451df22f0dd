/*
 * Detonates the dynamite. While this button is enabled the dynamite object is shown, and a click
 * in the DYNAMITE state runs a coroutine. That coroutine spends one dynamite, plays the explosion,
 * turns the blast collider on briefly, then resets the turn and returns to play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
public class DynamiteIgnitionButton : ButtonSceneGameBase
{
  public GameObject dynamiteRootGameObject;
  
  void OnEnable()
  {
    if (dynamiteRootGameObject)
    {
      dynamiteRootGameObject.SetActive(true);
    }
  }

  void OnDisable()
  {
    if (dynamiteRootGameObject)
    {
      dynamiteRootGameObject.SetActive(false);
    }
  }

  
  public override void OnPointerClick()
  {
    base.OnPointerClick();
    
    Debug.Log("起爆ボタン");
    StartCoroutine(DynamiteCoroutine());
    
  }
  
  private IEnumerator DynamiteCoroutine()
  {
    if(sceneGame.SceneState == SceneGame.STATE.DYNAMITE)
    {
      // Switching state first means a second click during the effect fails the DYNAMITE check and
      // does nothing.
      sceneGame.SceneState = SceneGame.STATE.DYNAMITE_EFFECT;
      
      InfoManager.Instance.UserInfo.itemDynamiteCount--;
      sceneGame.UseDynamiteCount++;
      sceneGame.IsUpdateUseItemLocalData = true;
      
      
      Vector3 effectPos = dynamiteRootGameObject.transform.position;
      Instantiate(Resources.Load(ResourcePath.Effects()+ "EffectOneShotLargeExplosion"), effectPos, Quaternion.identity);
      
      GameSound.PlaySE(GameSound.SE.Dynamite, -1);
      
      
      DynamiteRoot dynamiteRoot = dynamiteRootGameObject.GetComponent<DynamiteRoot>();
      dynamiteRoot.EnableCircleCollider2D();
      // The collider stays on for 0.1 s, and the whole effect lasts 1 s before the dynamite is
      // hidden.
      yield return new WaitForSeconds(0.1f);
      dynamiteRoot.DisableCircleCollider2D();
      
      yield return new WaitForSeconds(0.9f);
      
      dynamiteRootGameObject.SetActive(false);

      SingletonMonoBehaviour<ScoreManager>.Instance.ResetTurn();

      // The state is restored only if nothing changed it during the waits.
      if(sceneGame.SceneState == SceneGame.STATE.DYNAMITE_EFFECT)
      {
        sceneGame.SceneState = SceneGame.STATE.PLAY_OPERATE;
      }
      // Deactivating the parent also disables this object, which stops its coroutines and runs
      // OnDisable, so this has to be the last step.
      transform.parent.gameObject.SetActive(false);

    }
  }
}
