/*
 * Spawns the flame one-shot effect at this element's position on each Execute, ignoring the
 * argument.
 */
using UnityEngine;
/// <summary>
/// 炎に接触したときの演出
/// </summary>
public class StageElementActionFlameMPE : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		Vector3 pos = this.transform.position;
		Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotFlame"), pos, Quaternion.identity);
	}
}
