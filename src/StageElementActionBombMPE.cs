/*
 * Spawns a one-shot effect at this element's position when touched, choosing the flame effect when
 * the opponent carries a SendDamage of type Dynamite.
 */
using UnityEngine;
/// <summary>
/// 爆弾に接触したときの演出
/// </summary>
public class StageElementActionBombMPE : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		// Nothing spawns when no opponent was passed in.
		if (arg.opponentGameObject != null)
		{
			bool isDynamite = false;
			SendDamage sendDamage = arg.opponentGameObject.GetComponent<SendDamage>();
			if (sendDamage != null && sendDamage.damageType == DamageType.Dynamite)
			{
				isDynamite = true;
			}
			Vector3 pos = this.transform.position;
			if (isDynamite)
			{
				Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotFlame"), pos, Quaternion.identity);
			}
			else
			{
				Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotHitSkill"), pos, Quaternion.identity);
			}
		}
	}
}
