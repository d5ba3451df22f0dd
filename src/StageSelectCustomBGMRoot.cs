/*
 * Builds the custom BGM settings panel from the CustomBGM save file and writes it back when the
 * panel is disabled. Awake loads the file, first creating one with CBGM_USE and every CBGM_i set
 * to "0" if none exists. It then sets the main toggle and clones a toggle row for each track whose
 * character is in InfoManager's FreeCharacters. OnDisable copies the main toggle and every cloned
 * row into the loaded data and saves it; tracks without a row keep their stored value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectCustomBGMRoot : MonoBehaviourBase
{
	/// <summary>
	/// Clones are named MusicToggle_&lt;index&gt;, and Save finds rows by this name, so the two
	/// must match.
	/// </summary>
	private const string ToggleObjName = "MusicToggle_";
	private Transform toggleRootTransform;
	private LoadResult customBGMLoadResult;

	// Use this for initialization
	void Awake()
	{
		Load();

		// メインチェック
		string customBGMMainToggle = (string)customBGMLoadResult.data["CBGM_USE"];
		// Only a parsed value of 1 turns custom BGM on.
		bool isUseCustomBGM = int.Parse(customBGMMainToggle) == 1 ? true : false;
		base.transform.FindChild("MainToggle").GetComponent<Toggle>().isOn = isUseCustomBGM;

		// 個々のトグル
		toggleRootTransform = base.transform.FindChild("MusicToggleRoot");
		GameObject toggleSrcObject = toggleRootTransform.FindChild("MusicToggleSource").gameObject;

		// Index 0 and 1 go with Iwasawa, 2 with Hisako, 3 and 4 with Yui, 5 with Sekine and 6 with
		// Irie. A character not in FreeCharacters gets no rows.
		if (InfoManager.Instance.FreeCharacters.Contains(CharacterData.Id.Iwasawa))
		{
			this.CloneGameObject(toggleSrcObject, 0);
			this.CloneGameObject(toggleSrcObject, 1);
		}
		if (InfoManager.Instance.FreeCharacters.Contains(CharacterData.Id.Hisako))
		{
			this.CloneGameObject(toggleSrcObject, 2);
		}
		if (InfoManager.Instance.FreeCharacters.Contains(CharacterData.Id.Yui))
		{
			this.CloneGameObject(toggleSrcObject, 3);
			this.CloneGameObject(toggleSrcObject, 4);
		}
		if (InfoManager.Instance.FreeCharacters.Contains(CharacterData.Id.Sekine))
		{
			this.CloneGameObject(toggleSrcObject, 5);
		}
		if (InfoManager.Instance.FreeCharacters.Contains(CharacterData.Id.Irie))
		{
			this.CloneGameObject(toggleSrcObject, 6);
		}
	}

	private void CloneGameObject(GameObject src, int index)
	{
		GameObject dst = Instantiate(src);
		dst.name = ToggleObjName + index;
		dst.transform.parent = src.transform.parent;
		dst.transform.localPosition = src.transform.localPosition;
		dst.transform.localScale = src.transform.localScale;
		Vector3 pos = dst.transform.localPosition;
		// Rows are offset 50 units per index, not per row created, so index 3 sits 150 below the
		// source even when rows 0 to 2 are absent.
		pos.y += -50 * index;
		dst.transform.localPosition = pos;

		UnityUtil.ChangeUiTextText(dst.transform.FindChild("Label").gameObject, CustomBGM.GetMusicTitleByIndex(index));
		dst.GetComponent<Toggle>().isOn = CustomBGM.GetIsUseMusic(customBGMLoadResult, index);

		dst.SetActive(true);
	}

	private void Load()
	{
		this.customBGMLoadResult = SaveData.LoadFile(SaveData.Type.CustomBGM);
		if (LoadResult.Type.NotFoundFile == this.customBGMLoadResult.type)
		{
			Dictionary<string, object> saveData = new Dictionary<string, object>();
			saveData.Add("CBGM_USE", "0");
			for (int i = 0; i < CustomBGM.MUSIC_MAX; ++i)
			{
				saveData.Add("CBGM_" + i, "0");
			}
			SaveData.SaveBasic(saveData, SaveData.Type.CustomBGM);
			// Reloaded after writing, so customBGMLoadResult holds the saved defaults that Save
			// later updates and writes back.
			this.customBGMLoadResult = SaveData.LoadFile(SaveData.Type.CustomBGM);
		}
	}

	private void Save()
	{
		this.customBGMLoadResult.data["CBGM_USE"] = base.transform.FindChild("MainToggle").GetComponent<Toggle>().isOn ? "1" : "0";
		for (int i = 0; i < CustomBGM.MUSIC_MAX; ++i)
		{
			GameObject toggleObject = null;
			// Uses Unity's implicit bool on the found Transform, so tracks without a cloned row
			// are skipped.
			if (toggleRootTransform.FindChild(ToggleObjName + i))
			{
				toggleObject = toggleRootTransform.FindChild(ToggleObjName + i).gameObject;
			}
			if (toggleObject != null)
			{
				string isOn = toggleObject.GetComponent<Toggle>().isOn ? "1" : "0";
				this.customBGMLoadResult.data["CBGM_" + i] = isOn;
			}
		}
		SaveData.Save(customBGMLoadResult);
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
		Save();
	}
}
