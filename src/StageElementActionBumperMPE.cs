/*
 * Spawns the bumper one-shot effect at this element's position each time Execute runs, ignoring
 * the argument.
 */
using UnityEngine;
/// <summary>
/// バンパーに接触したときの演出
/// </summary>
public class StageElementActionBumperMPE : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
				Vector3 pos = this.transform.position;
		Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotBumper"), pos, Quaternion.identity);
	}
}
