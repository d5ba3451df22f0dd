/*
 * A stage element action that adds plusCount, 1 by default, to BulletManager's remaining bullet
 * count when executed.
 */
using UnityEngine;

public class StageElementActionAddBulletRestCount : StageElementActionAbstract 
{	
    //何個プラスするか
    public int plusCount = 1;
    
	/// <summary>
	/// アクションの実装
	/// </summary>
	/// <param name="arg">実装用引数</param>
	public override void Execute(StageElementActionArgument arg)
	{
		SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount += plusCount;
	}
}
