/*
 * A slime part that stops a bullet when it hits and places the bullet against the contact point,
 * so the bullet does not bounce. The base collision runs first, so damage still applies when
 * isUnbreakableBase is set.
 */
using UnityEngine;

/// <summary>
/// この属性を持つオブジェクトに触れても跳ね返らず、少し進行方向にずれたところに着弾する。
/// </summary>
public class PartSlime : StageElementPartAbstract
{
	public Material slimeMaterial;

	protected override void Awake()
	{
		base.Awake();
		
		if(isCreatePartMesh){
			ChangeMaterial(slimeMaterial);
		}
	}


	protected override void OnCollisionEnter2D(Collision2D opponent)
	{
		base.OnCollisionEnter2D(opponent);
		
		if(opponent.gameObject.GetComponent<Bullet>())
		{
            GameSound.PlaySE(GameSound.SE.Slime);
			
			CircleCollider2D circleCollider2D = opponent.gameObject.GetComponent<CircleCollider2D>();
			opponent.rigidbody.velocity = Vector2.zero;
			// The mean of the x and y scales approximates the collider's world radius. For
			// example, scales 2 and 4 with radius 0.5 give 3 × 0.5 = 1.5.
			float averageScale = (opponent.gameObject.transform.localScale.x + opponent.gameObject.transform.localScale.y) / 2;
			
			
			float radius = averageScale * circleCollider2D.radius;
			
			
			var hitPos = opponent.contacts[0].point;
			var hitNormalVec = (-1) * opponent.contacts[0].normal;
			// The bullet's center is put one radius from the hit point along the negated contact
			// normal.
			opponent.gameObject.transform.position = hitPos + (hitNormalVec * radius);
		}
	}

	public override void Purge()
	{
        var pos = this.transform.position;
        Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotPurgeSlime"), pos, Quaternion.identity);
		
		base.Purge();
	}
}
