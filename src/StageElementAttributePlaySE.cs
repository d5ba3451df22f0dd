/*
 * Plays one sound effect from a configured list, chosen by index. An index outside 0 to Count - 1
 * logs an error and plays nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageElementAttributePlaySE : StageElementAttributeAbstract
{
    public List<GameSound.SE> seList = new List<GameSound.SE>();

    public void PlaySE(int targetIndex)
    {
        if (targetIndex < 0 || targetIndex >= seList.Count) {
            Debug.LogError("PlaySound()のtargetIndexが範囲外です:" + targetIndex);
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(
            GameSound.GetAudioClipName(seList[targetIndex]));
    }
}
