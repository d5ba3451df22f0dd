/*
 * Calls ChangeStateToHide on this object's StageElementAttributeHideOperator, where the sibling
 * action calls ChangeState instead.
 */
using UnityEngine;
/// <summary>
/// アトリビュート「StageElementAttributeHideOperator」の状態切り替え
/// </summary>
public class StageElementActionHideSwitchChangeStateToHide : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg)
	{
		StageElementAttributeHideOperator handle = GetComponent<StageElementAttributeHideOperator>();
		handle.ChangeStateToHide();
	}
}
