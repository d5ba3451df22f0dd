using UnityEngine;

/// <summary>
/// 松下スキル
/// スキルが発動した時点の玉が下に落ちるように飛ぶスキル
/// </summary>
public class SkillMatsushita : MonoBehaviourBase {

    private Bullet targetBullet;

	// Use this for initialization
	void Start () {

        this.targetBullet = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBullet();
        
        //リセットしてから発射
        this.targetBullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        this.targetBullet.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
        // Straight downward impulse of 20 with no sideways push.
        this.targetBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(0.0f, -20.0f), ForceMode2D.Impulse);
    }

    // Update is called once per frame
    void Update () {

        if (this.targetBullet)
        {
        }
    }
}
