using UnityEngine;
/// <summary>
/// ボーナスゾーンのスタート通過時のアクションコンテナ
/// </summary>
public class StageElementActionContainerOnBonusStart : StageElementActionContainerAbstract{}
