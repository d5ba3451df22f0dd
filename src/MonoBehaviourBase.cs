using UnityEngine;

/// <summary>
/// 共通の基底クラス.
/// </summary>
public abstract class MonoBehaviourBase : MonoBehaviour {


}
