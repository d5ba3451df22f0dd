using UnityEngine;

/// <summary>
/// ステージエレメント アクションの実行に使用する引数
/// </summary>
public class StageElementActionArgument
{
	public GameObject opponentGameObject;
	/// <summary>
	/// Either field may be null, so actions check the one they read.
	/// </summary>
	public Collision2D collision2D;
}
