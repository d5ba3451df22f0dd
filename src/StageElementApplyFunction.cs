/*
 * Components that each react to one event on a stage element. The OnHitBullet overrides are
 * registered by their abstract base on the element's StageElementCollidable, and the OnLostLife
 * override is registered on its StageElementBase. Depending on the component, a hit reserves the
 * bullet for destruction, adds one to the remaining bullet count, applies the bullet's SendDamage
 * to this element, or spawns an explosion or thunder particle at the bullet's position. On lost
 * life, the element reserves itself for destruction.
 */
using UnityEngine;

/// <summary>
/// SBの衝突後のバレットを破棄したりする処理群
/// </summary>
public class StageElementOnHitBulletKillBullet : StageElementOnHitBulletAbstract
{
	/// <summary>
	/// バレットに当たったとき
	/// </summary>
	/// <param name="opponent">相手方</param>
	public override void OnHitBullet(Collision2D opponent)
	{
		Debug.Log("バレット殺す");
		// Destruction goes through the bullet manager's reserve list instead of happening inside
		// the collision callback.
		SingletonMonoBehaviour<BulletManager>.Instance.AddDestroyReserveList(opponent.gameObject);
	}
}
/// <summary>
/// SBの衝突後のバレットの残数を増やしたりする処理群
/// </summary>
public class StageElementOnHitBulletPlusBullet : StageElementOnHitBulletAbstract
{
	/// <summary>
	/// バレットに当たったとき
	/// </summary>
	/// <param name="opponent">相手方</param>
	public override void OnHitBullet(Collision2D opponent)
	{
		Debug.Log("残弾数増やす");
		SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount++;
	}
}
/// <summary>
/// SBの衝突後の処理群
/// </summary>
public class StageElementOnHitBulletReceiveDamage : StageElementOnHitBulletAbstract
{
	/// <summary>
	/// バレットに当たったとき
	/// </summary>
	/// <param name="opponent">相手方</param>
	public override void OnHitBullet(Collision2D opponent)
	{
		Debug.Log("ダメージを受ける");
		// Both the damage amount and its type come from the bullet. The result goes through
		// StageElementBase.ReceiveDamage, which may hand Attack damage to a part component instead
		// of lowering life.
		SendDamage sendDamage = opponent.gameObject.GetSafeComponent<SendDamage>();

		// ダメージの計算
		int currentDamage = sendDamage.CalcSendDamageFromAttack();

		DamageType damageType = sendDamage.damageType;

		// ダメージを受ける
		gameObject.GetSafeComponent<StageElementBase>().ReceiveDamage(currentDamage,damageType);
	}
}

/// <summary>
/// SBのライフがなくなるとどうなるか、の処理群
/// </summary>
public class StageElementOnLostLifeSuicide : StageElementOnLostLifeAbstract
{
	/// <summary>
	/// ライフがなくなったら
	/// </summary>
	public override void OnLostLife()
	{
		Debug.Log("ライフを失ったので自殺");
		// Reserving marks this element DestroyReserved and starts its destroy timer. The manager
		// deactivates it only once the timer allows.
		SingletonMonoBehaviour<StageElementManager>.Instance.AddDestroyReserveList(gameObject);
	}
}
/// <summary>
/// SBの衝突後に爆発パーティクルを生成する処理群
/// </summary>
public class StageElementOnHitBulletPE : StageElementOnHitBulletAbstract
{
	/// <summary>
	/// バレットに当たったとき
	/// </summary>
	/// <param name="opponent">相手方</param>
	public override void OnHitBullet(Collision2D opponent)
	{
		Debug.Log("爆発 StageElementOnHitBulletTest.OnHitBullet()");

		// The prefab is loaded by name from Resources on every hit. The particle is placed at the
		// bullet's position, not at this element's position.
		Object explosionPrefab = Resources.Load("ParticleExplosion");
		Instantiate(explosionPrefab, opponent.gameObject.transform.position, new Quaternion());
	}
}
/// <summary>
/// SBの衝突後に電撃パーティクルを生成する処理群
/// </summary>
public class StageElementOnHitBulletPT : StageElementOnHitBulletAbstract
{
	/// <summary>
	/// バレットに当たったとき
	/// </summary>
	/// <param name="opponent">相手方</param>
	public override void OnHitBullet(Collision2D opponent)
	{
		Debug.Log("電撃 StageElementOnHitBulletTest2.OnHitBullet()");
		// Same flow as the explosion component, using the thunder prefab.
		Object particlePrefab = Resources.Load("ParticleThunder");
		Instantiate(particlePrefab, opponent.gameObject.transform.position, new Quaternion());
	}
}
