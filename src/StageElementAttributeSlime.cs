/*
 * On collision, stops a bullet and places it one scaled collider radius from the first contact
 * point, along the negated contact normal. The bullet stays where it hit instead of bouncing.
 */
using UnityEngine;

/// <summary>
/// この属性を持つオブジェクトに触れても跳ね返らず、少し進行方向にずれたところに着弾する。
/// </summary>
public class StageElementAttributeSlime : StageElementAttributeAbstract
{
	void OnCollisionEnter2D(Collision2D opponent)
	{
		if( opponent.gameObject.GetComponent<Bullet>() )
		{
            GameSound.PlaySE(GameSound.SE.Slime);

			CircleCollider2D circleCollider2D = opponent.gameObject.GetComponent<CircleCollider2D>();
			opponent.rigidbody.velocity = Vector2.zero;
			float averageScale = (opponent.gameObject.transform.localScale.x + opponent.gameObject.transform.localScale.y) / 2;
			
			
			float radius = averageScale * circleCollider2D.radius;


			var hitPos = opponent.contacts[0].point;
			var hitNormalVec = (-1) * opponent.contacts[0].normal;
			opponent.gameObject.transform.position = hitPos + (hitNormalVec * radius);
		}
	}
}
