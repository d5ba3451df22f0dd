using UnityEngine;
/// <summary>
/// 1ターン経過時のアクションコンテナ
/// </summary>
public class StageElementActionContainerOnElapsedTurn : StageElementActionContainerAbstract{}
