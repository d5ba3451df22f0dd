/*
 * Counts this object's StageElementAttributeSubtractionTurn down by one and logs the remaining
 * turn value it returns.
 */
using UnityEngine;
/// <summary>
/// アトリビュート「StageElementAttributeSubtractionTurn」を使ったターンの減算
/// </summary>
public class StageElementActionSubtrationTurn : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		StageElementAttributeSubtractionTurn attribute = GetComponent<StageElementAttributeSubtractionTurn>();

		int turn = attribute.Countdown(1);
		Debug.Log("残りターン " + turn);
	}
}
