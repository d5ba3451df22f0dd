/*
 * Spawns two one-shot effects, save-bullet and green sparkle, at the opponent's position rather
 * than this element's; nothing happens without an opponent.
 */
using UnityEngine;
/// <summary>
/// 弾のパワーダウンに接触したときの演出
/// </summary>
public class StageElementActionSaveBulletOPE : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		if (arg.opponentGameObject != null)
		{
			Vector3 pos = arg.opponentGameObject.transform.position;
			Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotSaveBullet"), pos, Quaternion.identity);
			Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotKiraKiraGreen"), pos, Quaternion.identity);
		}
	}
}
