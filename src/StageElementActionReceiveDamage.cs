/*
 * Applies damage from the opponent's SendDamage to this element's StageElementBase, passing both
 * the computed amount and the damage type.
 */
using UnityEngine;

public class StageElementActionReceiveDamage : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		SendDamage sendDamage = UnityUtil.GetSafeComponent<SendDamage>(arg.opponentGameObject);
		int damage = sendDamage.CalcSendDamageFromAttack();
		DamageType damageType = sendDamage.damageType;
		UnityUtil.GetSafeComponent<StageElementBase>(gameObject).ReceiveDamage(damage, damageType);
	}
}
