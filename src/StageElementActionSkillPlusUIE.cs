/*
 * Spawns the skill-plus UI effect at its prefab's own position on every Execute.
 */
using UnityEngine;
/// <summary>
/// スキル追加UIの生成
/// </summary>
public class StageElementActionSkillPlusUIE : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		Instantiate(Resources.Load(ResourcePath.Effects() + "EffectUISkillPlus"));
	}
}
