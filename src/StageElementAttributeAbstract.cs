using UnityEngine;
/// <summary>
/// ステージ要素の振る舞いの元
/// </summary>
public abstract class StageElementAttributeAbstract : MonoBehaviourBase
{
}
