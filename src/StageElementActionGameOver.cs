/*
 * Asks the SceneGame singleton to reserve the failed-by-time-bomb state change, ignoring the
 * argument.
 */
using UnityEngine;

/// <summary>
/// ゲームオーバー状態への遷移
/// </summary>
public class StageElementActionGameOver : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		SingletonMonoBehaviour<SceneGame>.Instance.ReserveChangeStateFaildByTimeBomb();
	}
}
