using UnityEngine;
/// <summary>
/// オブジェクトが衝突したときに呼ばれるアクションコンテナ
/// （弾Onlyの判定）
/// </summary>
public class StageElementActionContainerOnCollisionBullet : StageElementActionContainerAbstract{}
