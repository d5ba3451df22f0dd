/*
 * Spawns the EffectOneShotFlame prefab at this object's position, using a full resource path
 * rather than ResourcePath.Effects.
 */
using UnityEngine;

public class StageElementActionParticleTestExplosion : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		Instantiate(Resources.Load("Prefabs/Effects/EffectOneShotFlame"), base.gameObject.transform.position, new Quaternion());
	}
}
