/*
 * Decides when a fired bullet is recovered and tunes how it bounces. Each frame Update calls
 * CheckRecovery, which recovers the bullet once it has stayed within 0.05 units over repeated
 * one-second samples or 30 seconds have passed since Awake. Recovery spawns two effects, queues
 * the bullet on BulletManager for removal and adds one to BulletRestCount, guarded by
 * isCompleteRecoverProc. Collisions swap the physics material by speed, and the trail can be
 * switched off or switched back on after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviourBase
{
    /// <summary> 弾が回収されるまでの時間 </summary>
    float shootRecoveryIntervalTime = 30.0f;

    /// <summary> 射出から回収されるまでのタイマー </summary>
    float shootStartTime;

    /// <summary> 回収処理を完了したかどうか </summary>
    bool isCompleteRecoverProc;

    /// <summary> 判定をする間隔時間 </summary>
    float oldPosStoreIntervalTime = 1.0f;

    /// <summary> 弾を判定する座標の誤差 </summary>
    Vector2 posErrorRange = new Vector2(0.05f, 0.05f);

    /// <summary> 過去座標リスト </summary>
    List<Vector2> oldPosList;

    /// <summary> 判定する過去座標の位置操作 </summary>
    float oldPosStoreNextTime;

    /// <summary> 自分のトレイルレンダラーの取得 </summary>
    TrailRenderer trailRenderer;

    /// <summary> 質量を差し替えるために自分のRigidbodyを取得 </summary>
    Rigidbody2D myRigidbody2D;

    /// <summary> マテリアル差し替えのためにCollider取得 </summary>
    CircleCollider2D myCircleCollider2D;

    /// <summary> 弾がスキルを使用中か </summary>
    bool isUsingSkill;

    /// <summary> 魔法弾状態か </summary>
    public bool IsUsingSkill
    {
        get { return isUsingSkill; }
        set { isUsingSkill = value; }
    }

    /// <summary> 自分のリジッドボディの取得 </summary>
    public Rigidbody2D MyRigidbody2D
    {
        get
        {
            return myRigidbody2D;
        }
    }

    /// <summary> 自分のサークルコライダーの取得 </summary>
    public CircleCollider2D MyCircleCollider2D
    {
        get
        {
            return myCircleCollider2D;
        }
    }

    void Awake()
    {
        // The 30-second limit in CheckRecovery counts from this Awake time, not from any later
        // movement.
        shootStartTime = Time.time;

        isCompleteRecoverProc = false;

        oldPosList = new List<Vector2>();
        oldPosStoreNextTime = Time.time + oldPosStoreIntervalTime;
        trailRenderer = GetComponent<TrailRenderer>();
        myRigidbody2D = GetComponent<Rigidbody2D>();
        myCircleCollider2D = GetComponent<CircleCollider2D>();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        CheckRecovery();

        // デバッグ用・上限。
        if (transform.position.y > 6.7f)
        {
            // Only the transform is clamped to y 6.7; the Rigidbody2D velocity is left as it is.
            Vector3 pos = transform.position;
            pos.y = 6.7f;
            transform.position = pos;
        }
    }

    /// <summary> 弾を回収する状態にあるか </summary>
    void CheckRecovery()
    {
        // ▼弾の回収タイプ
        // ボタンを押す、下の穴に落ちる、開始からこの秒数経過、ヒットストップ後にこの距離までいったら
        // 1.開始からこの秒数経過 （つかいみちないかもしれないので予備．．）
        // 2.何秒するかは未定。何かしらヒットストップしたら（消えてないものでだとマズいかも？　何かしら制御必須）
        // 3.弾として一定の時間の間　同じ位置⇒60秒飛ばしてそう⇒回収
        // 4.通常通り動いて　通常通り一定時間跳ねたら動きが止まる⇒使えるように出来る

        bool isRecoveryOn = false;

        // 1秒に一つの座標をリストに貯める

        if (Time.time > oldPosStoreNextTime)
        {
            // リストにデータがまだ何もない場合
            if (oldPosList.Count == 0)
            {
                oldPosList.Add(transform.position);
            }
            // リストにデータがあって、尚且つ誤差の範囲内の座標と一致した場合
            else if (IsNearPos(transform.position, oldPosList[oldPosList.Count - 1]))
            {
                // 動ずに初期化時に設定した座標数になった場合
                if (oldPosList.Count > 4)
                {
                    // Samples at 1, 2, 3, 4 and 5 seconds fill the list to five, so a sixth
                    // matching check at 6 seconds triggers recovery.
                    isRecoveryOn = true;
                    Debug.Log("！！！！座標があまり動かなかったので回収！！！！");
                }
                else
                {
                    oldPosList.Add(transform.position);
                }
            }
            // リストにデータがあって、尚且つ誤差の範囲ないの座標と一致しなかった場合
            else
            {
                // Comparison is only against the newest sample, so a bullet drifting less than
                // 0.05 units per interval on each axis never clears the list and is treated as
                // still.
                oldPosList.Clear();
            }
            // 次の判定時間を更新
            oldPosStoreNextTime = Time.time + oldPosStoreIntervalTime;
        }

        // Past 30 seconds this sets isRecoveryOn on every frame; the isCompleteRecoverProc check
        // below stops the recovery steps from repeating.
        if (Time.time > shootStartTime + shootRecoveryIntervalTime)
        {
            isRecoveryOn = true;
            Debug.Log("！！！！射出から時間がたったので回収！！！！");
        }

        // 回収状態ONになっていて、回収処理を開始していない場合
        if (isRecoveryOn && !isCompleteRecoverProc)
        {
            // 位置を修正（地面に埋まる対策）
            Vector3 spawnPos = transform.position + Vector3.up * 0.35f;
            // 回収エフェクト生成
            Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotRecoverBullet"), spawnPos, Quaternion.identity);
            // UIのエフェクト生成
            Instantiate(Resources.Load(ResourcePath.Effects() + "EffectUIBulletPlus"));
            // バレットのリストに削除予定リストに加える
            BulletManager.Instance.AddDestroyReserveList(this);
            // 玉の数を加算
            BulletManager.Instance.BulletRestCount++;

            // The effects and the BulletRestCount increment happen at most once per bullet, even
            // while the still or timeout conditions stay true in later frames.
            isCompleteRecoverProc = true;

            Debug.Log("回収処理完了");
        }
    }

    /// <summary> 引数の座標が誤差の範囲内にあるかどうか </summary>
    /// <param name="lhs"> 比較する座標A </param>
    /// <param name="rhs"> 比較する座標B </param>
    bool IsNearPos(Vector2 lhs, Vector2 rhs)
    {
        // リストに保持している座標誤差の範囲に登録値がなかった場合
        if (Mathf.Abs(lhs.x - rhs.x) > posErrorRange.x)
        {
            // The check is inclusive on each axis: a difference of exactly 0.05 is not rejected,
            // while x values of 1.00 and 1.10 return false here.
            return false;
        }

        // リストに保持している座標誤差の範囲に登録値がなかった場合
        if (Mathf.Abs(lhs.y - rhs.y) > posErrorRange.y)
        {
            return false;
        }

        return true;
    }

    /// <summary> 過去座標リストの初期化 </summary>
    public void ResetOldPosList()
    {
        // The next sample starts a new list, so the six-check stillness count restarts; the
        // 30-second timeout is not reset.
        oldPosList.Clear();
    }

    /// <summary> 衝突したときに弾の速さでマテリアルを切り替える </summary>
    void OnCollisionEnter2D(Collision2D opponent)
    {
        // 早い時は 軽いマテリアルを入れて跳ねないように
        if (myRigidbody2D.velocity.magnitude > 9.0f)
        {
            // Thresholds are tested from fastest down on the velocity magnitude read in this
            // callback: a speed of 10 picks this material, 5 the middle one, 2 the middle-low one,
            // and 1 the low one.
            myCircleCollider2D.sharedMaterial = (PhysicsMaterial2D)Resources.Load("Physics2DMaterials/BulletP2DM");
        }
        // 少し早い時
        else if (myRigidbody2D.velocity.magnitude > 4.5f)
        {
            myCircleCollider2D.sharedMaterial = (PhysicsMaterial2D)Resources.Load("Physics2DMaterials/BulletMiddleP2DM");
        }
        // 少し遅い時
        else if (myRigidbody2D.velocity.magnitude > 1.25f)
        {
            myCircleCollider2D.sharedMaterial = (PhysicsMaterial2D)Resources.Load("Physics2DMaterials/BulletMiddleLowP2DM");
        }
        // 遅い時はちょっと大きく跳ねるように
        else
        {
            myCircleCollider2D.sharedMaterial = (PhysicsMaterial2D)Resources.Load("Physics2DMaterials/BulletLowP2DM");
        }
    }

    /// <summary> このオブジェクトのトレイルレンダラーを無効化 </summary>
    public void SetTrailRendererDisable()
    {
        trailRenderer.enabled = false;
    }    
    
    /// <summary> 
    /// 引数の時間後にトレイルレンダラーが適用する
    /// </summary> 
    /// <param name="delayTime"> トレイルレンダラー適用までの時間 </param>
    public void SetTrailRendererEnableDelay(float delayTime)
    {
        // Each call starts its own coroutine, and SetTrailRendererDisable does not stop one
        // already waiting, so a pending call still enables the trail after its delay.
        StartCoroutine(CoroutineTrailRendererEnableDelay(delayTime));
    }

    /// <summary> 引数の時間後にトレイルレンダラーが適用するコルーチン </summary>
    /// <param name="delayTime"> トレイルレンダラー適用までの時間 </param>
    IEnumerator CoroutineTrailRendererEnableDelay(float delayTime)
    {
        // WaitForSeconds counts scaled game time, so the delay stretches or pauses with
        // Time.timeScale.
        yield return new WaitForSeconds(delayTime);
        trailRenderer.enabled = true;
    }
}
