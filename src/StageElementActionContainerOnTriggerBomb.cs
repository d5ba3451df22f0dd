using UnityEngine;
/// <summary>
/// オブジェクトが接触したときに呼ばれるアクションコンテナ
/// （爆弾Onlyの判定）
/// </summary>
public class StageElementActionContainerOnTriggerBomb : StageElementActionContainerAbstract
{
}
