/*
 * Flips this object's StageElementAttributeUnlockToggle and passes the new on/off result to the
 * StageElementMarkController so the lamp sprite matches it.
 */
using UnityEngine;
/// <summary>
/// アトリビュート「StageElementAttributeUnlockToggle」の状態切り替え
/// </summary>
public class StageElementActionChangeSwitchState : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg)
	{
		StageElementAttributeUnlockToggle handle = GetComponent<StageElementAttributeUnlockToggle>();
		bool isOn = handle.Toggle();
		StageElementMarkController markController = GetComponent<StageElementMarkController>();
		markController.ChangeLampSprite(isOn);
	}
}
