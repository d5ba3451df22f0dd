using UnityEngine;
/// <summary>
/// オブジェクトが接触したときに呼ばれるアクションコンテナ
/// </summary>
public class StageElementActionContainerOnTriggerDestroyLineLaser : StageElementActionContainerAbstract{}
