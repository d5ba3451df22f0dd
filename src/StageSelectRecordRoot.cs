/*
 * On wake, fills the trophy record node with the gold, silver and bronze trophy counts, each shown
 * over the 210-stage total.
 */
using UnityEngine;

public class StageSelectRecordRoot : MonoBehaviourBase
{
	private Transform contentTransform;
	private int allStageCount = 210;

	void Awake()
	{
		contentTransform = base.transform.FindChild("ScrollView").FindChild("Content").transform;

		// Record/Trophy
		Transform trophyNodeTransform = contentTransform.FindChild("TrophyNode");
		string recordString = string.Empty;

		// GetTrophyCount is called with 0, 1 and 2 for the Gold, Silver and Bronze children in
		// turn; for example, a count of 12 for Gold reads 12／210.
		recordString = InfoManager.Instance.GetTrophyCount(0) + "／" + allStageCount;
		UnityUtil.ChangeUiTextText(trophyNodeTransform.FindChild("Gold").FindChild("Text").gameObject, recordString);
		
		recordString = InfoManager.Instance.GetTrophyCount(1) + "／" + allStageCount;
		UnityUtil.ChangeUiTextText(trophyNodeTransform.FindChild("Silver").FindChild("Text").gameObject, recordString);

		recordString = InfoManager.Instance.GetTrophyCount(2) + "／" + allStageCount;
		UnityUtil.ChangeUiTextText(trophyNodeTransform.FindChild("Bronze").FindChild("Text").gameObject, recordString);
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
