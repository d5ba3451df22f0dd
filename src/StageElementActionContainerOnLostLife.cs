using UnityEngine;
/// <summary>
/// ライフ減算時のアクションコンテナ
/// </summary>
public class StageElementActionContainerOnLostLife : StageElementActionContainerAbstract{}
