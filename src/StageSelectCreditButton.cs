/*
 * On click, plays the tap sound and shows fixed credits for the fonts and sound effect sources in
 * an OK popup.
 */
using UnityEngine;

public class StageSelectCreditButton : ButtonBase
{
	public StageSelectCreditButton()
	{
	}

	public override void OnPointerClick()
	{
		base.OnPointerClick();

		GameSound.PlaySE(GameSound.SE.Tap, -1);

		// Lines are joined with "\r\n", and rows of "=" separate the font and sound sections.
		string message = string.Empty;
		message += "==================================================" + "\r\n";
		message += "本アプリケーションでは、フォントワークス株式会社のフォントを使用しています。" + "\r\n";
		message += "フォントワークスの社名、フォントワークス、Fontworks、フォントの名称は、フォントワークス株式会社の商標または登録商標です。" + "\r\n";
		message += "\r\n";
		message += "\r\n";
		message += "==================================================" + "\r\n";
		message += "SoundEffectMaterials" + "\r\n";
		message += "・Music is VFR" + "\r\n";
		message += "・効果音ラボ" + "\r\n";
		message += "・Taira Komori's Japanese Free Sound Effects" + "\r\n";
		message += "==================================================";

		SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(message, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT);
	}
}
