/*
 * Spawns the bullet-plus UI effect at its prefab's own position on every Execute.
 */
using UnityEngine;
/// <summary>
/// 弾追加UIの生成
/// </summary>
public class StageElementActionBulletPlusUIE : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		Instantiate(Resources.Load(ResourcePath.Effects() + "EffectUIBulletPlus"));
	}
}
