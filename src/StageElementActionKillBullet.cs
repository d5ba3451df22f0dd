/*
 * Hands the opponent object to BulletManager.AddDestroyReserveList instead of calling Destroy
 * here.
 */
using UnityEngine;
/// <summary>
/// 弾の破壊
/// </summary>
public class StageElementActionKillBullet : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		SingletonMonoBehaviour<BulletManager>.Instance.AddDestroyReserveList(arg.opponentGameObject);
	}
}
