/*
 * Flips targetGameObject's active state, so repeated clicks alternate between showing and hiding
 * it.
 */
using UnityEngine;

public class StageSelectMenuButton : ButtonBase
{
    public GameObject targetGameObject;

    public override void OnPointerClick()
    {
        base.OnPointerClick();

        targetGameObject.SetActive(!targetGameObject.activeSelf);
    }
}
