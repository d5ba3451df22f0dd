/*
 * Bounces a bullet off the bumper: it stops the bullet, moves it out from the contact point along
 * the reversed contact normal by its scaled radius, and fires an impulse scaled by its earlier
 * speed.
 */
using UnityEngine;

/// <summary>
/// バンパー反射
/// </summary>
public class StageElementAttributeBumperReflection : StageElementAttributeAbstract
{
	void OnCollisionEnter2D( Collision2D opponent )
	{
		if (opponent.gameObject.GetComponent<Bullet>())
		{
			GameSound.PlaySE(GameSound.SE.Bumper);
			CircleCollider2D bulletCol = opponent.gameObject.GetComponent<CircleCollider2D>();
			Rigidbody2D bulletRigidbody2D = opponent.gameObject.GetComponent<Rigidbody2D>();
			// 衝突前の速度を保存
			float magnitude = bulletRigidbody2D.velocity.magnitude;

			// 衝突時は一旦弾の力を0にする
			opponent.rigidbody.velocity = Vector2.zero;

			// 弾のサイズを考慮して押し戻し、弾の接触点とバンパー中心の垂直線距離の最大値を計算
			float sc    = (opponent.gameObject.transform.localScale.x + opponent.gameObject.transform.localScale.y) / 2;
			// For example, scale (2, 2) with radius 0.5 gives a limit of 1.
			float limit = sc * bulletCol.radius;

			// 押し戻す位置の決定
			Vector2 contactPoint    = opponent.contacts[0].point;
			Vector2 movePositionVec = opponent.contacts[0].normal * -1;
			
			// 弾の位置修正
			opponent.gameObject.transform.position = contactPoint + movePositionVec * limit;

			// 弾を弾く
			float power = magnitude * 4;
			// Speed 2 gives power 8; speed 5 gives 20, capped at 15; speed 0.1 gives 0.4, which is
			// raised to 2.
			if (power > 15)
			{
				power = 15;
			}
			
			if (power < 1)
			{
				power = 2;
			}
			
			bulletRigidbody2D.AddForce(movePositionVec * power, ForceMode2D.Impulse);
		}
	}
}
