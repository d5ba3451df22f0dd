/*
 * Creates or reuses one stage button per number in a range and hands each button its stage number.
 */
using UnityEngine;

public class StageSelectDynamicRoot : MonoBehaviour
{
	private int stageNumberMin = -1;
	private int stageNumberMax = -1;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}


	/// <summary>
	/// Sets the stage number minimum and max.
	/// </summary>
	public void SetStageNumberMinAndMax(int min, int max)
	{
		this.stageNumberMin = min;
		this.stageNumberMax = max;

		// StageButtonSourceを基に複製
		GameObject stageButtonSourceObj = transform.FindChild("StageButtonSource").gameObject;
		// Both ends are inclusive: min 11 and max 20 yield ten buttons named "11" to "20".
		for (int i = stageNumberMin; i <= stageNumberMax; ++i)
		{
			// GameObject.Find searches active objects across the whole scene by name. An active
			// object already named with this number is reused, so repeating a range makes no extra
			// clones.
			GameObject stageButton = GameObject.Find("" + i);
			if (null == stageButton)
			{
				stageButton = Instantiate(stageButtonSourceObj);
				stageButton.name = "" + i;
				stageButton.transform.parent = stageButtonSourceObj.transform.parent;
				stageButton.transform.localPosition = stageButtonSourceObj.transform.localPosition;
				stageButton.transform.localScale = stageButtonSourceObj.transform.localScale;
				stageButton.SetActive(true);
			}
			StageSelectStageButtonSource stageButtonSource = stageButton.GetComponent<StageSelectStageButtonSource>();
			stageButtonSource.SetStageNumber(i);
		}
	}
}
