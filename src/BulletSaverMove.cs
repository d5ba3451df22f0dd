using UnityEngine;

/// <summary>
/// バレット セーバー ムーブ
/// </summary>
public class BulletSaverMove : MonoBehaviourBase
{
    /// <summary>
    /// バーの右端
    /// </summary>
    Vector2 rightEndPos;

    /// <summary>
    /// バーの左端
    /// </summary>
    Vector2 leftEndPos;

    /// <summary>
    /// 最初のPosY
    /// </summary>
    float initPosY;

    /// <summary>
    /// 経過時間
    /// </summary>
    float elapsedTime;

    /// <summary>
    /// 動作比率
    /// </summary>
    float ratio = 0.5f;

    /// <summary>
    /// 移動方向スピード
    /// </summary>
    float dirSpeed = 0.25f;

    /// <summary>
    /// 移動速度補正値
    /// </summary>
    float dirSpeedCorrection = 1.0f;

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        // The bar moves between x = 4 and x = -4. A ratio of 0 is the right end and 1 is the left
        // end.
        rightEndPos = new Vector2(4.0f, transform.position.y);
        leftEndPos = new Vector2(-4.0f, transform.position.y);
        initPosY = transform.position.y;
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // Checking the direction sign as well stops the bar flipping again on the frames when the
        // ratio is still beyond the end after turning.
        if (ratio > 1.0f && Mathf.Sign(dirSpeed) > 0.0f) //ratioが1以上で方向が右方向の時
        {
            dirSpeed = -1.0f * dirSpeed;

            //マグネットスケールアニメーション
            Vector3 scale = new Vector3(-1.0f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            iTween.ScaleTo(gameObject, scale, 0.5f);
        }

        else if (ratio < 0.0f && Mathf.Sign(dirSpeed) < 0.0f)//ratioが0以下で方向が左方向の時
        {
            dirSpeed = -1.0f * dirSpeed;

            //マグネットスケールアニメーション
            Vector3 scale = new Vector3(-1.0f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            iTween.ScaleTo(gameObject, scale, 0.5f);
        }

        // Eases into the ends. For example, at ratio 0.95 the value is 0.5, so the correction is
        // Lerp(0.1, 1, 0.5) = 0.55.
        if (ratio > 0.9f) //割合が0.9より大きくなると
        {
            float value = (1.0f - ratio) / 0.100000024f;
            if (ratio > 1.0f)
            {
                value = 0.0f;   //動作割合({0 -> 1})が1を超えるとvalueへ0を代入する
            }

            dirSpeedCorrection = Mathf.Lerp(0.1f, 1.0f, value);
        }
        else if (ratio < 0.1f) //割合が0.1より小さくなると
        {
            // At ratio 0.05 the value is 0.5, so the correction is Lerp(1, 0.1, 0.5) = 0.55.
            // Beyond either end it stays at 0.1 until the bar turns.
            float value = (0.1f - ratio) / 0.1f;
            if (ratio < 0.0f)
            {
                value = 1.0f;   //動作割合({0 -> 1})が0を下回るとvalueへ1を代入する
            }

            dirSpeedCorrection = Mathf.Lerp(1.0f, 0.1f, value);
        }
        else //動作中
        {
            dirSpeedCorrection = 1.0f; // 1:動作
        }

        // At full speed, 0.25 per second, one end-to-end pass takes a little over 4 seconds
        // because of the slowdown near the ends.
        ratio += dirSpeed * dirSpeedCorrection * Time.deltaTime;

        var posX = Vector2.Lerp(rightEndPos, leftEndPos, ratio).x;
        // A bob of ±0.15 around the starting y, with a period of 2π/3, about 2.1 seconds.
        float posY = initPosY + 0.15f * Mathf.Sin(elapsedTime * 3);   //バーのY軸座標
        transform.position = new Vector2(posX, posY);

        elapsedTime += Time.deltaTime;
    }


    /// <summary>
    /// 移動速度補正値(dirSpeedCorrection)ハンドリング
    /// </summary>
    /// <param name="value"></param>
    void UpdateHandlerDirSpeedCorrection(float value)
    {
        dirSpeedCorrection = value;
    }
}
