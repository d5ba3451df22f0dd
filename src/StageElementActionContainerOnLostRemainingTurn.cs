using UnityEngine;
/// <summary>
/// ターン減算時のアクションコンテナ
/// </summary>
public class StageElementActionContainerOnLostRemainingTurn : StageElementActionContainerAbstract{}
