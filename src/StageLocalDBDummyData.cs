/*
 * Holds inspector-editable stage values: stage type, bullet rest count and three emblem scores.
 */
using UnityEngine;

public class StageLocalDBDummyData : MonoBehaviour
{
	public StageType stageType = StageType.Key;
	public int bulletRestCount = 5;
	public int broEmblemScore = 1000;
	public int silEmblemScore = 2000;
	public int golEmblemScore = 3000;
}
