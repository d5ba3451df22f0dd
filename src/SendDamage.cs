/*
 * Attaches an attack value and a damage type to an object; the damage it sends is the attack value
 * unchanged.
 */
using UnityEngine;

/**
 * @brief   ダメージ情報を付加するクラス.
 */
public class SendDamage : MonoBehaviourBase
{
    public const int AttackInfinity = int.MaxValue;
    public const int AttackDefault = 1000;

    public int attack = AttackDefault;
    public DamageType damageType = DamageType.NotSet;

    /**
	 * @brief   この攻撃で受けるダメージを算出する.
	 */
    public int CalcSendDamageFromAttack()
    {
        return this.attack;
    }
}
