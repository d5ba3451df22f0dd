/*
 * Maps a node index to a block of ten stages and passes that range to its DynamicRoot child, which
 * builds the buttons.
 */
using UnityEngine;

public class StageSelectStageSelectNode : MonoBehaviour
{
	public int nodeIndex = 0;
	private StageSelectDynamicRoot dynamicRoot;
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

	public void SetNodeIdx(int index)
	{
		this.nodeIndex = index;
	}

	public void Init()
	{
		// Index 0 covers stages 1 to 10 and index 2 covers 21 to 30. SetNodeIdx has to run before
		// Init for a new index to take effect.
		stageNumberMin = (nodeIndex * 10) + 1;
		stageNumberMax = (nodeIndex * 10) + 10;

		dynamicRoot = transform.FindChild("DynamicRoot").GetComponent<StageSelectDynamicRoot>();
		dynamicRoot.SetStageNumberMinAndMax(stageNumberMin, stageNumberMax);
	}
}
