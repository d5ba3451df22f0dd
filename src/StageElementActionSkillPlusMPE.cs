/*
 * Spawns the get-skill-plus effect at this element's position on each Execute, ignoring the
 * argument.
 */
using UnityEngine;
/// <summary>
/// スキル追加に接触したときの演出
/// </summary>
public class StageElementActionSkillPlusMPE : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		Vector3 pos = this.transform.position;
		Instantiate(Resources.Load(ResourcePath.Effects() + "EffectGetSkillPlus"), pos, Quaternion.identity);
	}
}
