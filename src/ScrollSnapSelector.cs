using UnityEngine;

/// <summary>
/// ステージリストのスクロールビュー. Sets up the stage select nodes under it in their order (node n
/// holds stages 10n+1 to 10n+10) when the stage list has arrived, and again after a stage unlock so
/// that the buttons show the new state.
/// </summary>
public class ScrollSnapSelector : MonoBehaviour
{
	// ステージリスト取得成功時
	public void OnSuccededGetStageList()
	{
		InitNodes();
	}

	// ステージ封鎖解除成功時
	public void OnSuccededUnlockStage()
	{
		InitNodes();
	}

	private void InitNodes()
	{
		StageSelectStageSelectNode[] nodes = GetComponentsInChildren<StageSelectStageSelectNode>(true);
		for (int i = 0; i < nodes.Length; ++i)
		{
			nodes[i].SetNodeIdx(i);
			nodes[i].Init();
		}
	}
}
