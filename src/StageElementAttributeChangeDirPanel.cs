/*
 * A trigger panel that zeroes a bullet's velocity on entry and then fires it along the panel's
 * rotated up axis with an impulse of size power.
 */
using UnityEngine;

/// <summary>
/// 弾の進行方向を変えるパネル。
/// </summary>
public class StageElementAttributeChangeDirPanel : StageElementAttributeAbstract
{
	/// <summary>
	/// パネル衝突時に印加する力
	/// </summary>
	public float power = 5.0f;

	void OnTriggerEnter2D(Collider2D opponent)
	{
		var bullet = opponent.gameObject.GetComponent<Bullet>();
		if( bullet )
		{
            GameSound.PlaySE(GameSound.SE.ChangeDirPanel);
			
			// Zeroing first makes the exit velocity independent of how the bullet came in.
			bullet.MyRigidbody2D.velocity = Vector2.zero;
			Vector2 direction = (Vector2)(transform.rotation * Vector3.up);
			bullet.MyRigidbody2D.AddForce(direction * power, ForceMode2D.Impulse);
		}
	}
}
