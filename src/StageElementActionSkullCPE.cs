/*
 * Spawns the skull effect at the first contact point of the collision; calls without collision2D
 * do nothing.
 */
using UnityEngine;
/// <summary>
/// ドクロに接触したときの演出
/// </summary>
public class StageElementActionSkullCPE : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		if (arg.collision2D != null)
		{
			Vector3 pos = arg.collision2D.contacts[0].point;
			Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotSkull"), pos, Quaternion.identity);
		}
	}
}
