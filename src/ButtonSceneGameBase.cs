/*
 * Extends ButtonBase with a reference to the SceneGame component and reports each click and
 * pointer down to ButtonManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ButtonSceneGameBase:ButtonBase
{

  
  public GameObject sceneGameGameObject;
  
  protected SceneGame sceneGame;
  protected override void Awake()
  {
    base.Awake();

    if(sceneGameGameObject != null)
    {
      sceneGame = sceneGameGameObject.GetComponent<SceneGame>();
    }
    else
    {
      // sceneGame then stays null, and subclass handlers that read it need the reference assigned
      // in the scene.
      Debug.LogWarning("sceneGameGameObject がNULLです。");
    }
  }
  
  
  public override void OnPointerClick()
  {
    base.OnPointerClick();
    
    SingletonMonoBehaviour<ButtonManager>.Instance.RegistPushedButtonCurrentFrame(gameObject);
  }

  public override void OnPointerDown()
  {
    base.OnPointerDown();
    
      SingletonMonoBehaviour<ButtonManager>.Instance.SetPointerDownCurrentFrame(gameObject);
  }
}
