using UnityEngine;
using UnityEngine.UI;		// Required when Using UI elements.
using UnityEngine.EventSystems;		// Required when Using UI elements.
using UnityEngine.Events;

/// <summary>
/// 汎用的な、指定されたモノを閉じるだけのボタン
/// </summary>
public class GenericCloseButton : ButtonBase
{
  /// <summary>
  /// closeTarget must be assigned. It is deactivated before the cancel sound is played.
  /// </summary>
  public GameObject closeTarget;
  
	public override void OnPointerClick()
  {
    base.OnPointerClick();

    closeTarget.SetActive(false);
    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Cancel), -1);
  }
}
