/*
 * On start, takes the bullet currently being shot and relaunches it steeply upward, toward the
 * side it was already moving.
 */
using UnityEngine;

/// <summary>
/// 日向スキル
/// スキルが発動した時点の玉の飛ぶ方向に高速に移動させるスキル
/// 脱出系、攻撃系に使えるかも、といった感じかな
/// </summary>
public class SkillHinata : MonoBehaviourBase {

    private Bullet targetBullet;

	// Use this for initialization
	void Start () {

        this.targetBullet = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBullet();

        Vector2 objectVelocity = this.targetBullet.GetComponent<Rigidbody2D>().velocity;
        // Zero or leftward x velocity gives -4, so a bullet with no sideways motion goes left.
        float plusX = (objectVelocity.x > 0.0f) ? 4.0f : -4.0f;

        this.targetBullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        this.targetBullet.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
        this.targetBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(plusX, 12.0f), ForceMode2D.Impulse);
    }

    // Update is called once per frame
    void Update () {

        if (this.targetBullet)
        {
        }
    }
}
