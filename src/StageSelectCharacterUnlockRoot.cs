/*
 * Fills the unlock panel for the character held in SceneStrideData.CharaData each time it is
 * enabled. It shows that character's close-up from the unlock folder with the "_base" suffix, plus
 * the gem costs. Akame has no single unlock, so its single-cost text is dashes and a touch-guard
 * panel covers that option; Akame's full cost is 600, while other characters show 6 and 400. For
 * Nyuri the panel switches itself off.
 */
using UnityEngine;

public class StageSelectCharacterUnlockRoot : MonoBehaviourBase
{
	public GameObject sceneStrideDataGameObject;
	private SceneStrideData sceneStrideData;

	void Awake()
	{
		this.sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();
	}

	void OnEnable()
	{
		SceneStrideData sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();

		// 未解放キャラのドアップ絵
		string charaSortPath = ResourcePath.CharacterSelectUnlockCharacter() + sceneStrideData.CharaData.GetFileName() + "_base";
		UnityUtil.ChangeUiImageSourceImage(base.transform.FindChild("UnlockCharacterImage").gameObject, charaSortPath);

		// 解放に必要なジェム量を表示
		if (sceneStrideData.CharaData.CharaId != CharacterData.Id.Akame)
		{
			UnityUtil.ChangeUiTextText(base.transform.FindChild("SingleUnlockText").gameObject, "6個");
			UnityUtil.ChangeUiTextText(base.transform.FindChild("FullUnlockText").gameObject, "400個");
			base.transform.FindChild("SingleUnlockTouchGuardPanel").gameObject.SetActive(false);
		}
		else
		{
			UnityUtil.ChangeUiTextText(base.transform.FindChild("SingleUnlockText").gameObject, "---");
			UnityUtil.ChangeUiTextText(base.transform.FindChild("FullUnlockText").gameObject, "600個");
			base.transform.FindChild("SingleUnlockTouchGuardPanel").gameObject.SetActive(true);
		}

		// エミリの場合は解放不要
		if (sceneStrideData.CharaData.CharaId == CharacterData.Id.Nyuri)
		{
			// Deactivating from inside OnEnable closes the panel as soon as it opens.
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
