/*
 * Spawns a mark prefab chosen by markType and keeps it at this object's position in LateUpdate.
 * The mark is not parented to this object, so it is moved by hand each frame and shown or hidden
 * as this component is enabled or disabled. For lamp marks, ChangeLampSprite passes the on or off
 * state to the mark's lamp component.
 */
using UnityEngine;

/// <summary>
/// マークを制御します
/// プレハブと レンダー決める用
/// </summary>
public class StageElementMarkController : MonoBehaviourBase
{
    /// <summary>
    /// マークのゲームオブジェクト
    /// </summary>
    protected GameObject markGameObject;

    /// <summary>
    /// 利用するマークの種類
    /// </summary>
    public MarkType markType = MarkType.NotSet;

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        if (markGameObject == null)
        {
            string markString = string.Empty;
            // With NotSet no mark is created, and the null checks below turn the enable, disable
            // and follow steps into no-ops.
            if (markType != MarkType.NotSet)
                {
                    // The prefab name is "Mark" plus the enum member's name; Lamp, for example,
                    // loads MarkLamp, so each member needs a prefab with the matching name.
                    markString = "Mark" + markType.ToString();
                    markGameObject = (GameObject) Instantiate(Resources.Load(ResourcePath.PrefabBlockMark() + markString), this.transform.position, Quaternion.identity);
                }
        }
    }

    /// <summary>
    /// OnEnable
    /// </summary>
    void OnEnable()
    {
        if (markGameObject)
        {
            markGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// OnDisable
    /// </summary>
    void OnDisable()
    {
        if (markGameObject)
        {
            markGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// LateUpdate
    /// </summary>
    void LateUpdate()
    {
        if (markGameObject != null)
        {
            markGameObject.transform.position = this.transform.position;
        }
    }

    /// <summary>
    /// ランプのスプライト切替
    /// </summary>
    /// <param name="isOn"></param>
    public void ChangeLampSprite(bool isOn)
    {
        if (markType == MarkType.Lamp)
        {
            markGameObject.GetComponent<StageElementMarkLamp>().ChangeSprite(isOn);
        }
    }
}
