/*
 * Shows a slow or quick pulsing frame effect around the stage by looping an iTween scale on a
 * child sprite, and hides it again on StopBeat. The two flags stop a pulse that is already running
 * from being restarted.
 */
using UnityEngine;

public class StageFrame : MonoBehaviour
{
	public	GameObject		stageFrameBeatObj;

    private SpriteRenderer stageFrameBeatSpriteRenderer;
    private bool isBeatingSlow = false;
    private bool isBeatingQuick = false;

    /// <summary>
    /// Each pulse scales from 97% of the object's size back up to its own scale.
    /// </summary>
    private float beatScale = 0.97f;

	void	Start()
	{
		if( stageFrameBeatObj == null )
		{
	        // Falls back to a child named StageFrameBeat when nothing is assigned in the
	        // Inspector.
	        stageFrameBeatObj = this.gameObject.transform.FindChild("StageFrameBeat").gameObject;
		}

        this.stageFrameBeatSpriteRenderer = stageFrameBeatObj.GetComponent<SpriteRenderer>();
        this.stageFrameBeatSpriteRenderer.enabled = false;
	}

    /// <summary>
    /// 鼓動する演出を開始
    /// ※既に演出中の場合、何もしない
    /// </summary>
    public void StartBeatSlow()
    {
        if (isBeatingSlow == false)
        {
            // 表示
            this.stageFrameBeatSpriteRenderer.enabled = true;

            // 演出開始
            iTween.ScaleFrom(this.stageFrameBeatObj, iTween.Hash("x", this.beatScale, "y", this.beatScale, "time", 1.5f, "loopType", iTween.LoopType.loop));
            isBeatingSlow = true;
        }
    }

    /// <summary>
    /// 鼓動する演出を開始
    /// ※既に演出中の場合、何もしない
    /// </summary>
    public void StartBeatQuick()
    {
        // Checks only its own flag, so starting quick while slow is running adds a second loop on
        // the same object.
        if (isBeatingQuick == false)
        {
            // 表示
            this.stageFrameBeatSpriteRenderer.enabled = true;

            // 演出開始
            iTween.ScaleFrom(this.stageFrameBeatObj, iTween.Hash("x", this.beatScale, "y", this.beatScale, "time", 0.04f, "looptype", iTween.LoopType.loop));
            isBeatingQuick = true;
        }
    }

    /// <summary>
    /// 鼓動する演出を終了する
    /// ※演出中以外の場合、何もしない
    /// </summary>
    public void StopBeat()
    {
        if (this.isBeatingSlow || this.isBeatingQuick)
        {
            // 演出を止める
            iTween.Stop(this.stageFrameBeatObj);
            // iTween.Stop leaves the object at whatever scale the loop had reached, so the scale
            // is reset to 1 here.
            this.stageFrameBeatObj.transform.localScale = Vector3.one;  // スケールを元に戻す

            // 非表示
            this.stageFrameBeatSpriteRenderer.enabled = false;

            this.isBeatingSlow = false;
            this.isBeatingQuick = false;
        }
    }
}
