/*
 * On start, spawns two extra bullets just above the bullet being shot and launches them diagonally
 * left and right; the original bullet keeps its motion.
 */
using UnityEngine;

/// <summary>
/// 奏スキル
/// スキルが発動した時点の玉が2個に分裂するようなものは面白いかな
/// </summary>
public class SkillKanade : MonoBehaviourBase {

    //元の弾
    private Bullet baseBullet       = null;

    //分裂した玉(２つ)
    private Bullet duplicatedBullet = null;
    private Bullet duplicatedBullet2 = null;

	// Use this for initialization
	void Start () {

        //元の玉
        this.baseBullet = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBullet();

        //分裂した玉１
        this.duplicatedBullet = SingletonMonoBehaviour<BulletManager>.Instance.CreateBulletGameObject(
            this.baseBullet.transform.position + new Vector3(0.1f, 0.2f)).GetComponent<Bullet>();

        // The new bullet's velocity and spin are cleared before the impulse, so it starts with
        // only the (6, 6) push up and to the right.
        this.duplicatedBullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        this.duplicatedBullet.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
        this.duplicatedBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(6.0f, 6.0f), ForceMode2D.Impulse);

        //分裂した玉2
        this.duplicatedBullet2 = SingletonMonoBehaviour<BulletManager>.Instance.CreateBulletGameObject(
            this.baseBullet.transform.position + new Vector3(-0.1f, 0.2f)).GetComponent<Bullet>();

        // Mirror of the first copy: offset -0.1 in x and pushed (-6, 6) up and to the left.
        this.duplicatedBullet2.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        this.duplicatedBullet2.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
        this.duplicatedBullet2.GetComponent<Rigidbody2D>().AddForce(new Vector2(-6.0f, 6.0f), ForceMode2D.Impulse);
    }

    // Update is called once per frame
    void Update () {

        if (this.baseBullet)
        {
        }
    }
}
