/*
 * A stage element action that adds plusCount, 1 by default, to SkillManager's remaining skill
 * count, without any upper limit.
 */
using UnityEngine;

public class StageElementActionAddSkillRestCount : StageElementActionAbstract 
{	
    //何個プラスするか
    public int plusCount = 1;
    
	/// <summary>
	/// アクションの実装
	/// </summary>
	/// <param name="arg">実装用引数</param>
	public override void Execute(StageElementActionArgument arg)
	{
		SingletonMonoBehaviour<SkillManager>.Instance.SkillRestCount += plusCount;
	}
}
