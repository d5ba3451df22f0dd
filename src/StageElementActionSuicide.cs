/*
 * Hands this object to StageElementManager's destroy-reserve list instead of calling Destroy
 * directly.
 */
using UnityEngine;
/// <summary>
/// 自身の破壊
/// </summary>
public class StageElementActionSuicide : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		SingletonMonoBehaviour<StageElementManager>.Instance.AddDestroyReserveList(this.gameObject);
	}
}
