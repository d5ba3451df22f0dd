/*
 * Holds per-frame button input flags. Handlers call RegistPushedButtonCurrentFrame or
 * SetPointerDownCurrentFrame, other code reads the flags through the properties, and LateUpdate
 * clears them each frame, so a flag reflects only the frame in which it was set.
 */
using UnityEngine;

public class ButtonManager : SingletonMonoBehaviour<ButtonManager>
{
  private bool pushedButtonCurrentFrame;
  private GameObject pushedButtonGameObjectCurrentFrame;
  private bool pointerDownCurrentFrame;

  public bool PushedButtonCurrentFrame { get { return pushedButtonCurrentFrame; } }
  public GameObject PushedButtonGameObjectCurrentFrame { get { return pushedButtonGameObjectCurrentFrame; } }
  public bool PointerDownCurrentFrame { get { return pointerDownCurrentFrame; } }

  protected override void OnAwakeInitialize()
  {
    Init();
  }
  /*
   * 初期化
   */
  private void Init()
  {
    pushedButtonCurrentFrame = false;
    pushedButtonGameObjectCurrentFrame = null;
    pointerDownCurrentFrame = false;
  }

  /*
   * LateUpdate
   */
  void LateUpdate()
  {
    Init();
  }
  
  /*
   * 押されたボタンを設定する
   */
  public void RegistPushedButtonCurrentFrame(GameObject pushedButton)
  {
    // Only one button is stored; if several register in the same frame, the last one wins.
    pushedButtonGameObjectCurrentFrame = pushedButton;
    pushedButtonCurrentFrame = true;
  }

  public void SetPointerDownCurrentFrame(bool flag = true)
  {
    pointerDownCurrentFrame = flag;
  }
}
