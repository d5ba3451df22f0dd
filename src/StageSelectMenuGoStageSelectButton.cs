/*
 * Hides both assigned objects on every click without loading a scene; objects that are already
 * hidden stay hidden.
 */
using UnityEngine;

public class StageSelectMenuGoStageSelectButton : ButtonBase
{
    public GameObject targetGameObject1;
    public GameObject targetGameObject2;

    public override void OnPointerClick()
    {
        base.OnPointerClick();

        targetGameObject1.SetActive(false);
        targetGameObject2.SetActive(false);
    }
}
