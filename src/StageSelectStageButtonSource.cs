/*
 * Drives one stage button on stage select. SetStageNumber must run first. It stores the number and
 * sets the ValidClick/InvalidClick children, the floor label, the new/clear image, the emblems and
 * the unlock hint from InfoManager data. On click, the number is written to the scene's
 * SceneStrideData and the stage's state decides what opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageSelectStageButtonSource : MonoBehaviour
{
    /// <summary>
    /// Stays 0 until SetStageNumber overwrites it.
    /// </summary>
    private int stageNumber = 0;

    public void OnClickButton()
    {
        // Written before any check, so even a locked stage overwrites the shared StageNumber.
        GameObject.Find("SceneStrideData").GetComponent<SceneStrideData>().StageNumber = stageNumber;

        // Reachable waiting stages open character select once unlocked and show StageUnlockRoot
        // otherwise. Reachable stages without a wait open character select directly. Unreachable
        // stages only play the cancel sound.
        if (IsClickable() && IsWait())
        {
            if (IsUnlock())
                StartCoroutine(OpenCharacterSelectRoot());
            else
                GameObject.Find("Canvas").transform.FindChild("StageUnlockRoot").gameObject.SetActive(true);
        }
        else if (IsClickable())
        {
            StartCoroutine(OpenCharacterSelectRoot());
        }

        if (IsClickable()) SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Tap));
        else SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Cancel));
    }

    private IEnumerator OpenCharacterSelectRoot()
    {
        GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        GameObject.Find("Canvas").transform.FindChild("CharacterSelectRoot").gameObject.SetActive(true);
    }

    public void SetStageNumber(int stageNumber)
    {
        this.stageNumber = stageNumber;

        GameObject tmpGameObject = null;
        Transform clickableTransform = transform.FindChild("ValidClick");
        Transform unClickableTransform = transform.FindChild("InvalidClick");

        if (IsClickable())
        {
            // オンに対する処理.
            clickableTransform.gameObject.SetActive(true);
            unClickableTransform.gameObject.SetActive(false);

            // 胸にあるステージ代入.
            tmpGameObject = clickableTransform.FindChild("Text").gameObject;
            // Example: stage 7 shows "B-7F".
            UnityUtil.ChangeUiTextText(tmpGameObject, "B-" + stageNumber + "F");

            // NEWがClearのいずのれか.
            bool isNew = IsNew();
            // The stage equal to nextStageNumber shows NEW, and every lower reachable stage shows
            // the clear image instead.
            clickableTransform.FindChild("NewImage").gameObject.SetActive(isNew);
            clickableTransform.FindChild("ClearImage").gameObject.SetActive(!isNew);

            // エンブレム部分.
            tmpGameObject = clickableTransform.FindChild("EmblemRootImage").gameObject;
            StageInfo stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);
            if (stageInfo != null)
            {
                // Emblems appear by count: maxEmblemNum 2 shows BE and SE and hides GE, and 0
                // hides all three. With no StageInfo, the images keep their previous state.
                tmpGameObject.transform.FindChild("BEImage").gameObject.SetActive((stageInfo.maxEmblemNum > 0) ? true : false);
                tmpGameObject.transform.FindChild("SEImage").gameObject.SetActive((stageInfo.maxEmblemNum > 1) ? true : false);
                tmpGameObject.transform.FindChild("GEImage").gameObject.SetActive((stageInfo.maxEmblemNum > 2) ? true : false);
            }

            // ステージアンロック案内.
            bool isUnlockActive = false;
            // The unlock hint appears only on stages that need a wait and are not unlocked yet.
            if (IsWait() && !IsUnlock())
            {
                isUnlockActive = true;
            }

            clickableTransform.FindChild("UnlockImage").gameObject.SetActive(isUnlockActive);
        }
        else
        {
            clickableTransform.gameObject.SetActive(false);
            unClickableTransform.gameObject.SetActive(true);
        } 
    }

    /// <summary>
    /// ステージ触れるか.
    /// </summary>
    /// <returns>The clickable.</returns>
    private bool IsClickable()
    {
        // Example: with nextStageNumber 5, stages up to and including 5 are clickable and stage 6
        // is not.
        if (stageNumber <= InfoManager.Instance.UserInfo.nextStageNumber)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// ステージNEWか.
    /// </summary>
    /// <returns></returns>
    private bool IsNew()
    {
        if (stageNumber == InfoManager.Instance.UserInfo.nextStageNumber)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 開くのに、待ち必要するか.
    /// </summary>
    /// <returns>true:必要 false:不要</returns>
    private bool IsWait()
    {
        StageInfo _stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);
        if (_stageInfo != null && _stageInfo.isWait)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 解除されているか.
    /// </summary>
    /// <returns>true:解除済み false:未解除</returns>
    private bool IsUnlock()
    {
        StageInfo _stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);
        // Also requires isWait, so a stage with no wait is never reported as unlocked;
        // OnClickButton only asks after IsWait is true.
        if (_stageInfo != null && _stageInfo.isWait && _stageInfo.isUnlock)
        {
            return true;
        }
        return false;
    }
}
