/*
 * Shows the assigned target object whenever OnClick is invoked.
 */
using UnityEngine;

public class OnClickOpenTarget : MonoBehaviour
{
    public GameObject target;

    public void OnClick()
    {
        target.SetActive(true);
    }
}
