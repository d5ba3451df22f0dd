using UnityEngine;

/// <summary>
/// 加速床
/// </summary>
public class StageElementAttributeAccelPanel : StageElementAttributeAbstract
{
	/// <summary>
	/// 加速度倍率
	/// </summary>
	public float power = 100;

	/// <summary>
	/// 接触し、加速床の中にあるstay
	/// </summary>
	/// <param name="opponent"></param>
	void OnTriggerStay2D( Collider2D opponent )
	{
		// 自分の弾か判定
		Bullet bullet = opponent.gameObject.GetComponent<Bullet>();
		if (!bullet) return;

		// 弾の方向はこのオブジェクトと同じ角度
		Vector2 toward = transform.rotation * Vector2.up;
		// Force is applied on every physics step while the bullet is inside, so the speed gained
		// grows with the time spent on the panel. The direction is the panel's local up.
		bullet.MyRigidbody2D.AddForce(toward * power, ForceMode2D.Force);
	}

	/// <summary>
	/// 接触
	/// </summary>
	/// <param name="opponent"></param>
	void OnTriggerEnter2D( Collider2D opponent)
	{
		// 自分の弾か判定
		Bullet bullet = opponent.gameObject.GetComponent<Bullet>();
		if (!bullet) return;

		// The sound plays once on entry, not on each stay step.
		GameSound.PlaySE(GameSound.SE.AccelPanel);
	}
}
