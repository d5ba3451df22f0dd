/*
 * Calls ChangeState on this object's StageElementAttributeHideOperator each time the action runs,
 * ignoring the argument.
 */
using UnityEngine;
/// <summary>
/// アトリビュート「StageElementAttributeHideOperator」の状態切り替え
/// </summary>
public class StageElementActionHideSwitchChangeState : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg)
	{
		StageElementAttributeHideOperator handle = GetComponent<StageElementAttributeHideOperator>();
		handle.ChangeState();
	}
}
