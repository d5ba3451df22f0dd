/*
 * One entry in the stage-select character list. In Awake it hides or reveals itself. Each time it
 * is enabled, it restyles its portrait, lock icon and emblems from the current stage's unlock
 * state. On click it writes its character into the shared SceneStrideData and closes the list.
 */
using UnityEngine;
using System.Collections;

public class StageSelectCharacterSelectButton : MonoBehaviourBase
{
	public GameObject closeTarget;
	public GameObject sceneStrideDataGameObject;
	public CharacterData.Id charaId;
	private SceneStrideData sceneStrideData;

	// StageSelect専用
	private	Color	colorOff = new Color(0.1f, 0.1f, 0.1f);

	private void Awake()
	{
		sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();

		// Only Nyuri is conditional. It shows its frame and mask when listed in FreeCharacters;
		// otherwise the whole button is deactivated.
		if (charaId == CharacterData.Id.Nyuri) {
			if (InfoManager.Instance.FreeCharacters.Contains(charaId)) {
				transform.FindChild("FrameImage").gameObject.SetActive(true);
				transform.FindChild("CharaMask").gameObject.SetActive(true);
			}
			else {
				gameObject.SetActive(false);
			}
		}
	}

	private void OnEnable()
	{
		StartCoroutine(ChangeCharacterImageDynamicAsync());
	}

	public void OnClick()
	{
		sceneStrideData.CharaData.Initialize(charaId);

		StageSelectCharacterSelectRoot characterSelectRoot = GameObject.Find("Canvas/CharacterSelectRoot").GetComponent<StageSelectCharacterSelectRoot>();
		characterSelectRoot.OnChangedCharacter();

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Tap), -1);

		closeTarget.SetActive(false);
	}

	private void ChangeCharacterImageDynamic()
	{
		string path = ResourcePath.CharacterSelectListFrame() + CharacterData.GetFileName(charaId);
		UnityUtil.ChangeUiImageSourceImage(this.transform.FindChild("Image").gameObject, path);
	}

	private IEnumerator ChangeCharacterImageDynamicAsync()
	{
		StageInfo stageInfo = InfoManager.Instance.GetStageInfo(sceneStrideData.StageNumber);

		if (stageInfo.IsUnlockedCharacter(charaId)) {
			UnityUtil.ChangeUiImageColor(transform.FindChild("CharaMask").FindChild("CharaImage").gameObject, Color.white);
			transform.FindChild("LockImage").gameObject.SetActive(false);
			transform.FindChild("EmblemRoot").gameObject.SetActive(true);
			// Missing character info counts as zero emblems. Emblems light by threshold: emblemNum
			// 2 lights BE and SE and leaves GE at colorOff.
			int	emblemNum = (stageInfo.GetCharacterInfo(charaId) != null) ? stageInfo.GetCharacterInfo(charaId).emblemNum : 0;
			UnityUtil.ChangeUiImageColor(transform.FindChild("EmblemRoot").FindChild("BEImage").gameObject, (emblemNum >= 1) ? (Color.white) : (colorOff));
			UnityUtil.ChangeUiImageColor(transform.FindChild("EmblemRoot").FindChild("SEImage").gameObject, (emblemNum >= 2) ? (Color.white) : (colorOff));
			UnityUtil.ChangeUiImageColor(transform.FindChild("EmblemRoot").FindChild("GEImage").gameObject, (emblemNum >= 3) ? (Color.white) : (colorOff));
		}
		else {
			// A locked character keeps a bright portrait only if it is free. Either way, the lock
			// icon shows and the emblems hide.
			bool	isSave = InfoManager.Instance.FreeCharacters.Contains(charaId);

			UnityUtil.ChangeUiImageColor(transform.FindChild("CharaMask").FindChild("CharaImage").gameObject, (isSave) ? (Color.white) : (colorOff));
			transform.FindChild("LockImage").gameObject.SetActive(true);
			transform.FindChild("EmblemRoot").gameObject.SetActive(false);
		}

		yield return null;
	}
}
