/*
 * Shows one character's earned emblem count out of three per stage, for example 45／630 with 210
 * stages. The node is hidden for Nyuri when Nyuri is not in FreeCharacters.
 */
using UnityEngine;

public class StageSelectRecordEmblemCharaNode : MonoBehaviourBase
{
	public CharacterData.Id charaId = CharacterData.Id.Yuri;
	/// <summary>
	/// Stage total; multiplied by the three emblems per stage to form the denominator.
	/// </summary>
	private int allStageCount = 210;

	void Awake()
	{
		int emblemNum = InfoManager.Instance.GetEmblemCount(charaId);

		// エンブレム数
		string recordString = emblemNum + "／" + (allStageCount * 3);
		UnityUtil.ChangeUiTextText(base.transform.FindChild("Text").gameObject, recordString);

		if(CharacterData.Id.Nyuri == charaId && !InfoManager.Instance.FreeCharacters.Contains(CharacterData.Id.Nyuri))
		{
			// エミリが未実装の場合はアクティブfalse
			base.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
