/*
 * Keeps the running score and turns block breaks into points through a per-turn chain. Each normal
 * break adds to a point sum and a break count, the chain value is sum × count × a key-break rate,
 * and only the rise since the previous break is added to the score. Special scores are added
 * unchanged. ResetTurn, called by SceneGame when a shot starts, clears the chain but not the key
 * total that sets the rate. Every award spawns a floating text, placed either at a world object or
 * on the UI.
 */
using UnityEngine;


/*
 スコア管理クラス
*/
public class ScoreManager : SingletonMonoBehaviour<ScoreManager>
{
    public GameObject scoreEffectTextPrefab = null;
    public GameObject uiScoreEffectTextPrefab = null;
    public GameObject scoreRootObj = null;
    private ScoreRoot scoreRoot = null;
    private int currentScore = 0;
    public  int CurrentScore
    {
        get { return currentScore; }
    }

    /// <summary>
    /// Chain value already paid out this turn; the next break pays only the difference.
    /// </summary>
    private int pointUntilJustBefore = 0;
    private int breakPointSum = 0;
    private int breakBlockCount = 0;
    private int breakKeyCount = 0;
    /// <summary>
    /// Key breaks across all turns. ResetTurn does not clear it, so the rate can only rise within
    /// the scene.
    /// </summary>
    private int breakKeyCountCommon = 0;

    protected override void OnAwakeInitialize()
    {
        // 各シーン固有の初期化処理はこっちで
        this.Init();
    }

    private void Init()
    {
        scoreRoot = scoreRootObj.GetComponent<ScoreRoot>();
    }


    public void AddScore(Score score, Transform effectTargetTransform = null)
    {
        int point = score.GetPoint();
        int getVal;

        // 特別ポイントはそのまま足す
        if (score.IsSpecialPoint())
        {
            getVal = point;
        }
        // 通常ポイントは計算する
        else
        {
            // Worked example at rate 1: a 10-point break gives 10 × 1 = 10 and pays 10; a
            // following 20-point break gives 30 × 2 = 60 and pays 60 - 10 = 50.
            breakPointSum += point;
            breakBlockCount++;

            // その他ブロック破壊による特定ブロック破壊回数加算
            if(score.type == Score.Type.Key)
            {
                breakKeyCount++;
                breakKeyCountCommon++;

                // The 10th and 20th key breaks of one turn add a special Key10 or Key20 score
                // through a recursive call. That call is added directly and shows a UI text before
                // this break's own points are counted.
                if(breakKeyCount == 10)
                {
                    this.AddScore(new Score(Score.When.Other, Score.Type.Key10));
                }
                if(breakKeyCount == 20)
                {
                    this.AddScore(new Score(Score.When.Other, Score.Type.Key20));
                }
            }

            // これが現在加算されているポイント
            int currentScoreSum = breakPointSum * breakBlockCount * CalcBreakKeyCountBonusRate();

            // 全体バランス調整用Strideデバッグログ
            Debug.Log(string.Concat(new object[] { currentScoreSum, "=", breakPointSum, "*", breakBlockCount, "*", CalcBreakKeyCountBonusRate() }));

            // 前回までの加算値
            getVal = currentScoreSum - pointUntilJustBefore;

            // 現在操作中の前回加算値
            pointUntilJustBefore = currentScoreSum;
        }

        // ポイント加算
        currentScore += getVal;

        // スコアに再描写
        this.UpdateScoreText();


        // エフェクトを対象オブジェクトにくっつける場合
        if (effectTargetTransform != null)
        {
            // The floating text shows the raw point value, not the chain increase that was added
            // to the score.
            if(!score.IsSpecialPoint())
            {
                GameObject scoreEffectTextObj = GameObject.Instantiate(scoreEffectTextPrefab);
                ScoreEffectText scoreEffectText = scoreEffectTextObj.GetComponent<ScoreEffectText>();
                
                // 位置調整
                scoreEffectText.SetPosAffectedOffsetPos(effectTargetTransform.position);

                // スコア加算・描写
                scoreEffectText.SetScoreText(point);
            }
            else
            {
                GameObject scoreEffectTextObj = GameObject.Instantiate(scoreEffectTextPrefab);
                ScoreEffectText scoreEffectText = scoreEffectTextObj.GetComponent<ScoreEffectText>();

                Vector2 pos = effectTargetTransform.position;
                if(score.type == Score.Type.TrophyGold || score.type == Score.Type.TrophySilver || score.type == Score.Type.TrophyBronze)
                {
                    pos.y += 0.75f;
                }

                // 位置調整
                scoreEffectText.SetPosAffectedOffsetPos(pos);

                // スコア加算・描写
                scoreEffectText.SetScoreText(point, 0.3f);
            }
        }
        // UI上にエフェクトを出す場合
        else
        {
            // The lookup runs before the new text is created and renamed, so it finds only an
            // earlier one; when one exists, the new text is shifted 0.3 up.
            bool weAlreadyMade = GameObject.Find("UIScoreEffectText") != null ? true : false;

            GameObject scoreEffectTextObj = GameObject.Instantiate(uiScoreEffectTextPrefab);
            scoreEffectTextObj.name = "UIScoreEffectText";
            ScoreEffectText scoreEffectText = scoreEffectTextObj.GetComponent<ScoreEffectText>();
            scoreEffectText.SetAddStr("BONUS!! +");

            // 二つ目以降が出てきたのに対する調整
            if (weAlreadyMade)
            {
                Vector2 currentPos = scoreEffectText.transform.position;
                currentPos.y += 0.30f;
                scoreEffectText.SetPos(currentPos);
            }

            // スコア加算・描写
            scoreEffectText.SetScoreText(point, 1.0f);
        }
    }

    public void ResetTurn()
    {
        pointUntilJustBefore = 0;
        breakPointSum = 0;
        breakBlockCount = 0;
        breakKeyCount = 0;
    }


    /// <summary>
    /// Rate by total key breaks: 0 to 4 gives 1, 5 to 9 gives 2, 10 to 14 gives 5, and 15 or more
    /// gives 10.
    /// </summary>
    private int CalcBreakKeyCountBonusRate()
    {
        int rate = 1;
        if (0 <= breakKeyCountCommon && breakKeyCountCommon <= 4)
        {
            rate = 1;
        }
        else if (5 <= breakKeyCountCommon && breakKeyCountCommon <= 9)
        {
            rate = 2;
        }
        else if (10 <= breakKeyCountCommon && breakKeyCountCommon <= 14)
        {
            rate = 5;
        }
        else if (15 <= breakKeyCountCommon)
        {
            rate = 10;
        }

        return rate;
    }

    public void UpdateScoreText()
    {
        scoreRoot.UpdateScoreText();
    }
}
