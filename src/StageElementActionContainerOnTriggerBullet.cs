using UnityEngine;
/// <summary>
/// オブジェクトが接触したときに呼ばれるアクションコンテナ
/// （弾Onlyの判定）
/// </summary>
public class StageElementActionContainerOnTriggerBullet : StageElementActionContainerAbstract{}
