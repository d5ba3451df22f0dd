/*
 * Gates a custom BGM panel on whether CharacterData.Id.Iwasawa is in InfoManager's FreeCharacters.
 * Awake dims a locked button once, and each click checks again to either show targetGameObject or
 * show a popup saying the feature is not unlocked yet.
 */
using UnityEngine;

public class StageSelectCustomBGMButton : ButtonBase
{
    public GameObject targetGameObject;

    private Color colorOff = new Color(0.2f, 0.2f, 0.2f, 1);

    protected override void Awake()
    {
        base.Awake();

        // Checked only once in Awake, so if the character is freed later the button stays dim, but
        // clicks still open the panel because OnPointerClick checks again.
        if (!InfoManager.Instance.FreeCharacters.Contains(CharacterData.Id.Iwasawa))
            UnityUtil.ChangeUiImageColor(gameObject, colorOff);
    }

    public override void OnPointerClick()
    {
        base.OnPointerClick();

        GameSound.PlaySE(GameSound.SE.Tap);

        if (InfoManager.Instance.FreeCharacters.Contains(CharacterData.Id.Iwasawa))
            targetGameObject.SetActive(true);
        else
            SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("この機能はまだ解放されていません。\r\n" +
                                                                     "ゲームを進めて特定のキャラクターを救出する事で、この機能が利用出来るようになります。");
    }
}
