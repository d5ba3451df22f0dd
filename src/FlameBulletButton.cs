/*
 * Toggles whether bullets use flame and shows the new setting on the button's Text child.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FlameBulletButton : ButtonSceneGameBase
{
  public override void OnPointerClick()
  {
    base.OnPointerClick();
    
    Debug.Log("炎ボタン");
    
    sceneGame.UseFlameBullet = sceneGame.UseFlameBullet ? false : true;
    
    Text text = transform.FindChild("Text").GetComponent<Text>();
    text.text = sceneGame.UseFlameBullet ? "炎オン" : "炎オフ";
  }
  
}
