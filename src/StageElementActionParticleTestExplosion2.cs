/*
 * Works like the other particle test action but spawns EffectOneShotSmallThunder at this object's
 * position.
 */
using UnityEngine;

public class StageElementActionParticleTestExplosion2 : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		Instantiate(Resources.Load("Prefabs/Effects/EffectOneShotSmallThunder"), base.gameObject.transform.position, new Quaternion());
	}
}
