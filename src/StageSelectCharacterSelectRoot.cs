/*
 * Fills the stage-select character panel for the stage number held in SceneStrideData. Each time
 * the object is enabled, a coroutine draws the stage's floor label, overall trophies, emblems,
 * high score and rule text, then waits one frame. It then restores the last chosen character from
 * the Temp save, falling back to the stage's default character if that one is locked here. It
 * stores the choice in SceneStrideData.CharaData and runs the ChangeSceneFilterRoot fade. Later
 * switches or unlocks redraw only the per-character block through UpdateCharacterInfo, which reads
 * CharaId back from that same SceneStrideData.
 */
using System.Collections;
using UnityEngine;

public class StageSelectCharacterSelectRoot : MonoBehaviourBase
{
	/// <summary>
	/// Object that carries the SceneStrideData component; Awake reads it, so it has to be set
	/// before this object wakes.
	/// </summary>
	public GameObject sceneStrideDataGameObject;
	private SceneStrideData sceneStrideData;
	/// <summary>
	/// Dark grey tint for unearned trophies and emblems; earned ones get Color.white, so the image
	/// shows its own colours.
	/// </summary>
	private Color colorOff = new Color(0.1f, 0.1f, 0.1f);

	void Awake()
	{
		// Cached because both the enable coroutine and UpdateCharacterInfo read StageNumber
		// through this reference.
		this.sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();
	}

	void OnEnable()
	{
		// Restarted on every enable, so each reopening of the panel redraws it from current data.
		StartCoroutine(this.OnEnableCoroutine());
	}

	private IEnumerator OnEnableCoroutine()
	{
		int stageNumber = sceneStrideData.StageNumber;
		StageInfo stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);
		if (null == stageInfo)
		{
			Debug.LogError("stageInfo == null. stageNumber:" + stageNumber);
		}

		// ステージ番号表示
		UnityUtil.ChangeUiTextText(base.transform.FindChild("StageNumberText").gameObject, "B-" + stageInfo.stageNumber + "F");

		// このステージでのベストスコア等
		if(stageInfo.isClear)
		{
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("TrophyGoldImage").gameObject, (stageInfo.trophyGold ? Color.white : colorOff));
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("TrophySilverImage").gameObject, (stageInfo.trophySilver ? Color.white : colorOff));
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("TrophyBronzeImage").gameObject, (stageInfo.trophyBronze ? Color.white : colorOff));
				
			// Emblems fill from the bronze end: a maxEmblemNum of 2 lights bronze and silver and
			// leaves gold dark.
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("EmblemGoldImage").gameObject, (stageInfo.maxEmblemNum >= 3 ? Color.white : colorOff));
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("EmblemSilverImage").gameObject, (stageInfo.maxEmblemNum >= 2 ? Color.white : colorOff));
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("EmblemBronzeImage").gameObject, (stageInfo.maxEmblemNum >= 1 ? Color.white : colorOff));
			
			// The best-scoring character's portrait path is the high-score folder plus that
			// character's file name. The image is reactivated here because the uncleared branch
			// hides it.
			UnityUtil.ChangeUiImageSourceImage(base.transform.FindChild("HighScoreCharaImage").gameObject, ResourcePath.CharacterSelectHighScore() + CharacterData.GetFileName(stageInfo.maxHighScoreCharaId));
			base.transform.FindChild("HighScoreCharaImage").gameObject.SetActive(true);
			
			UnityUtil.ChangeUiTextText(base.transform.FindChild("HighScoreText").gameObject, "" + stageInfo.maxHighScore);
		}
		else
		{
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("TrophyGoldImage").gameObject, colorOff);
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("TrophySilverImage").gameObject, colorOff);
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("TrophyBronzeImage").gameObject, colorOff);
				
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("EmblemGoldImage").gameObject, colorOff);
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("EmblemSilverImage").gameObject, colorOff);
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("EmblemBronzeImage").gameObject, colorOff);
			
			base.transform.FindChild("HighScoreCharaImage").gameObject.SetActive(false);
			
			// An uncleared stage shows a dashed placeholder instead of a score and hides the
			// portrait.
			UnityUtil.ChangeUiTextText(base.transform.FindChild("HighScoreText").gameObject, "----------------");
		}


		// ステージルール
		UnityUtil.ChangeUiTextText(base.transform.FindChild("StageRuleText").gameObject, StageRule.Text(stageInfo.stageType));
		// A bronzeEmblemScore of 0 hides the sub-rule line. Otherwise it is built from the
		// threshold, for example "+スコア5000以上" for 5000.
		if(stageInfo.bronzeEmblemScore == 0)
		{
			base.transform.FindChild("StageSubRuleText").gameObject.SetActive(false);
		}
		else
		{
			base.transform.FindChild("StageSubRuleText").gameObject.SetActive(true);
			UnityUtil.ChangeUiTextText(base.transform.FindChild("StageSubRuleText").gameObject, "+スコア" + stageInfo.bronzeEmblemScore + "以上");
		}

		// Otonashi stays the choice when no last selection can be loaded.
		CharacterData.Id lastSelectedCharacterId = CharacterData.Id.Otonashi;
		yield return null;
		// Reads only the LastSelectedCharacterId key from the Temp save; any result other than
		// Succeeded keeps the fallback.
		LoadResult tempLoadResult = SaveData.LoadFileKey(SaveData.Type.Temp, "LastSelectedCharacterId");
		if (tempLoadResult.type == LoadResult.Type.Succeeded)
		{
			// The stored value goes through Convert.ToInt32 and is cast directly to
			// CharacterData.Id.
			int charaIdInt = System.Convert.ToInt32(tempLoadResult.data["LastSelectedCharacterId"]);
			lastSelectedCharacterId = (CharacterData.Id)charaIdInt;
		}

		CharacterData.Id charaIdThisTime;
		// A saved character that is locked on this stage is not preselected; the stage's
		// defaultCharaId is taken instead, as is.
		if (stageInfo.IsUnlockedCharacter(lastSelectedCharacterId))
		{
			charaIdThisTime = lastSelectedCharacterId;
		}
		else
		{
			charaIdThisTime = InfoManager.Instance.GetStageInfo(stageNumber).defaultCharaId;
		}
		// Writing the choice into the shared CharaData is what lets OnChangedCharacter read the
		// same CharaId later.
		sceneStrideData.CharaData.Initialize(charaIdThisTime);

		UpdateCharacterInfo(charaIdThisTime);

		GameObject canvasGameObject = GameObject.Find("Canvas");
		// The filter fades over 0.35 s, and the 0.5 s wait below covers that before the filter
		// object is switched off.
		canvasGameObject.transform.FindChild("ChangeSceneFilterRoot").GetComponent<ChangeSceneFilterRoot>().FadeIn(0.35f);
		yield return new WaitForSeconds(0.5f);
		canvasGameObject.transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void OnChangedCharacter()
	{
		// Reads the character id that the selection UI left in SceneStrideData.CharaData.
		SceneStrideData sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();

		UpdateCharacterInfo(sceneStrideData.CharaData.CharaId);
	}

	/// <summary>
	/// Unlocking redraws the same way as switching, which also flips GoStageButton and
	/// UnlockCharacterButton for the newly unlocked character.
	/// </summary>
	public void OnUnlockedCharacter()
	{
		OnChangedCharacter();
	}



	/// <summary>
	/// Redraws the SelectedCharacterInfo block for one character: close-up and skill images, that
	/// character's record on the current stage, the play/unlock button pair, and three rank rows. A
	/// separate CharacterData is built from charaId, so ranks and file name come from the argument
	/// rather than the shared CharaData.
	/// </summary>
	private void UpdateCharacterInfo(CharacterData.Id charaId)
	{
		CharacterData charaData = new CharacterData();
		charaData.Initialize(charaId);

		// キャラのドアップ絵
		string charaSortPath = ResourcePath.CharacterSelectCharacter() + charaData.GetFileName();
		UnityUtil.ChangeUiImageSourceImage(base.transform.FindChild("SelectedCharacterInfo").FindChild("SelectedCharacterImage").gameObject, charaSortPath);

		// 必殺技の画像
		string skillPath = ResourcePath.CharacterSelectCharacterSkill() + charaData.GetFileName();
		UnityUtil.ChangeUiImageSourceImage(base.transform.FindChild("SelectedCharacterInfo").FindChild("SkillImage").gameObject, skillPath);

		// このステージでのこのキャラによるベストスコア等
		int stageNumber = sceneStrideData.StageNumber;
		StageInfo stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);
		if(null == stageInfo)
		{
			Debug.LogError("stageInfo == null.");
		}
		else
		{
			string highScoreString = "----------------";
			bool isLightUpGoldEmblem = false;
			bool isLightUpSilverEmblem = false;
			bool isLightUpBronzeEmblem = false;
			// With no info or no clear on this stage, the character keeps the dashes and three
			// dark emblems. With an emblemNum of 1, only bronze lights.
			if(null != stageInfo.GetCharacterInfo(charaData.CharaId) && stageInfo.GetCharacterInfo(charaData.CharaId).isClear)
			{
				highScoreString = "" + stageInfo.GetCharacterInfo(charaData.CharaId).highScore;
				isLightUpGoldEmblem = (stageInfo.GetCharacterInfo(charaData.CharaId).emblemNum >= 3 ? true : false);
				isLightUpSilverEmblem = (stageInfo.GetCharacterInfo(charaData.CharaId).emblemNum >= 2 ? true : false);
				isLightUpBronzeEmblem = (stageInfo.GetCharacterInfo(charaData.CharaId).emblemNum >= 1 ? true : false);
			}
			UnityUtil.ChangeUiTextText(base.transform.FindChild("SelectedCharacterInfo").FindChild("HighScoreText").gameObject, highScoreString);
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("SelectedCharacterInfo").FindChild("EmblemGoldImage").gameObject, (isLightUpGoldEmblem ? Color.white : colorOff));
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("SelectedCharacterInfo").FindChild("EmblemSilverImage").gameObject, (isLightUpSilverEmblem ? Color.white : colorOff));
			UnityUtil.ChangeUiImageColor(base.transform.FindChild("SelectedCharacterInfo").FindChild("EmblemBronzeImage").gameObject, (isLightUpBronzeEmblem ? Color.white : colorOff));

			// Exactly one of the two buttons is shown: play when unlocked, unlock otherwise. If
			// stageInfo is null, both keep their previous state.
			bool isUnlockedCharaCter = stageInfo.IsUnlockedCharacter(charaData.CharaId);
			base.transform.FindChild("GoStageButton").gameObject.SetActive(isUnlockedCharaCter);
			base.transform.FindChild("UnlockCharacterButton").gameObject.SetActive(!isUnlockedCharaCter);
		}

		// キャラの各パラメータ
		UpdateCharacterParamStar(base.transform.FindChild("SelectedCharacterInfo").FindChild("LifeStar").gameObject, charaData.lifeRank);
		UpdateCharacterParamStar(base.transform.FindChild("SelectedCharacterInfo").FindChild("VolStar").gameObject, charaData.volumeRank);
		UpdateCharacterParamStar(base.transform.FindChild("SelectedCharacterInfo").FindChild("TecStar").gameObject, charaData.techniqueRank);
	}

	/// <summary>
	/// Draws a rank as three stars worth two steps each, filled left to right with a half star for
	/// an odd remainder. For example, rank 3 gives full, half, empty, and rank 6 or more gives
	/// three full stars. A negative rank leaves First unchanged while Second and Third become
	/// empty.
	/// </summary>
	private void UpdateCharacterParamStar(GameObject starRootObj, int rank)
	{
		GameObject firstObj = starRootObj.transform.FindChild("First").gameObject;
		GameObject secondObj = starRootObj.transform.FindChild("Second").gameObject;
		GameObject thirdObj = starRootObj.transform.FindChild("Third").gameObject;

		string zeroFath = ResourcePath.Stars() + "star_zero";
		string halfPath = ResourcePath.Stars() + "star_half";
		string onePath = ResourcePath.Stars() + "star_one";

		if (0 == rank)
		{
			UnityUtil.ChangeUiImageSourceImage(firstObj, zeroFath);
		}
		else if (1 == rank)
		{
			UnityUtil.ChangeUiImageSourceImage(firstObj, halfPath);
		}
		else if (rank >= 2)
		{
			UnityUtil.ChangeUiImageSourceImage(firstObj, onePath);
		}

		if (rank <= 2)
		{
			UnityUtil.ChangeUiImageSourceImage(secondObj, zeroFath);
		}
		else if (3 == rank)
		{
			UnityUtil.ChangeUiImageSourceImage(secondObj, halfPath);
		}
		else if (rank >= 4)
		{
			UnityUtil.ChangeUiImageSourceImage(secondObj, onePath);
		}

		if (rank <= 4)
		{
			UnityUtil.ChangeUiImageSourceImage(thirdObj, zeroFath);
		}
		else if (5 == rank)
		{
			UnityUtil.ChangeUiImageSourceImage(thirdObj, halfPath);
		}
		else if (rank >= 6)
		{
			UnityUtil.ChangeUiImageSourceImage(thirdObj, onePath);
		}
	}
}
