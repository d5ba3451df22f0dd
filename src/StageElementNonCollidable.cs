using UnityEngine;

/// <summary>
/// ステージ上の衝突不可能オブジェクト
/// 背景オブジェクトなどはこちら
/// </summary>
public class StageElementNonCollidable : StageElementBase
{
	/// <summary>
	/// 初回Update前に呼ばれるAwake
	/// </summary>
	protected override void Awake()
	{
		// ベースクラスのAwake
		base.Awake();
	}

	/// <summary>
	/// 初回Update前に呼ばれるStart
	/// </summary>
	protected override void Start()
	{
		// ベースクラスのStart
		base.Start();
	}

	/// <summary>
	/// 毎フレーム呼ばれるUpdate
	/// </summary>
	protected override void Update()
	{
		// ベースクラスのUpdate
		base.Update();
	}
}
