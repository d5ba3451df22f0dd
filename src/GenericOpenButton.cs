using UnityEngine;
using UnityEngine.UI;		// Required when Using UI elements.
using UnityEngine.EventSystems;		// Required when Using UI elements.
using UnityEngine.Events;

/// <summary>
/// 汎用的な、指定されたモノを開くだけのボタン
/// </summary>
public class GenericOpenButton : ButtonBase
{
  /// <summary>
  /// openTarget must be assigned. It is activated before the tap sound is played.
  /// </summary>
  public GameObject openTarget;
  
  public override void OnPointerClick()
  {
    base.OnPointerClick();
    
    openTarget.SetActive(true);
    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Tap), -1);
  }
}
