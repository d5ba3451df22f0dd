/*
 * Shows a floating score label through the object's TextMesh, with an optional prefix. The score
 * is either set at once or counted up over time.
 */
using UnityEngine;
using System.Collections;

public class ScoreEffectText : MonoBehaviourBase
{
    private Vector2 offsetPosition = new Vector2( 0.1f, -0.1f );

    private TextMesh textMesh = null;
    private string addStr = null;

    public void SetPosAffectedOffsetPos(Vector2 pos)
    {
        SetPos(pos + this.offsetPosition);
    }

    public void SetPos(Vector2 pos)
    {
        //カメラ移動後のUIとの重なりを避けて画面端に固定.
        if (pos.x >= 4.1f)
        {
            pos.x = 4.1f;
        }

        this.transform.position = (Vector3)pos;
    }

    public void SetScoreText(int score)
    {
        if (this.textMesh == null)
        {
            this.textMesh = this.GetComponent<TextMesh>();
        }

        this.textMesh.text = this.addStr + score.ToString();
    }

    public void SetAddStr(string addStr)
    {
        this.addStr = addStr;
    }

    public void SetScoreText(int score, float sec)
    {
        StartCoroutine(ScoreAnimCoroutine(score, sec));
    }

    IEnumerator ScoreAnimCoroutine(int score, float sec)
    {
        float startTime = Time.unscaledTime;
        float endTime = Time.unscaledTime + sec;
        while (Time.unscaledTime < endTime)
        {
            float ratio = (Time.unscaledTime - startTime) / (endTime - startTime);
            if (ratio > 1f)
            {
                ratio = 1f;
            }

            // Counts up linearly; a score of 1000 over 0.5 seconds shows 500 after 0.25 seconds.
            int resultScore = (int)(score * ratio);
            this.SetScoreText(resultScore);

            yield return null;
        }

        // Sets the exact final score, because the last loop frame ends short of ratio 1. When sec
        // is 0 or less, the loop is skipped and only this line runs.
        this.SetScoreText(score);
    }
}
