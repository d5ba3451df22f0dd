/*
 * On start, lifts the bullet being shot with a mild upward impulse of 14, plus a sideways push of
 * 1 in its current horizontal direction.
 */
using UnityEngine;

/// <summary>
/// 高松スキル
/// 軽く上に玉を打ち上げる　その時左右に進む方向にも少しふるようにする
/// </summary>
public class SkillTakamatsu : MonoBehaviourBase {

    private Bullet targetBullet;

	// Use this for initialization
	void Start () {

        this.targetBullet = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBullet();

        Vector2 objectVelocity = this.targetBullet.GetComponent<Rigidbody2D>().velocity;
        // Zero or negative x velocity counts as leftward and gives -1.
        float plusX = (objectVelocity.x > 0.0f) ? 1.0f : -1.0f;

        this.targetBullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        this.targetBullet.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
        this.targetBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(plusX, 14.0f), ForceMode2D.Impulse);
    }

    // Update is called once per frame
    void Update () {

        if (this.targetBullet)
        {
        }
    }
}
