/*
 * A stage element action that adds bonus score through the StageElementAttributeBonusScore on the
 * same object.
 */
using UnityEngine;

public class StageElementActionAddBonusScore : StageElementActionAbstract 
{	
	/// <summary>
	/// アクションの実装
	/// </summary>
	/// <param name="arg">実装用引数</param>
	public override void Execute(StageElementActionArgument arg)
	{
        StageElementAttributeBonusScore bonusScore = GetComponent<StageElementAttributeBonusScore>();
        
        bonusScore.AddBonusScore();
	}
}
