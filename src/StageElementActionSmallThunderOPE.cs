/*
 * Spawns a small thunder effect at the opponent's position instead of this element's, and only
 * when an opponent is given.
 */
using UnityEngine;
/// <summary>
/// 一部の弾に接触したときの演出
/// </summary>
public class StageElementActionSmallThunderOPE : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		if (arg.opponentGameObject != null)
		{
			Vector3 pos = arg.opponentGameObject.transform.position;
			Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotSmallThunder"), pos, Quaternion.identity);
		}
	}
}
