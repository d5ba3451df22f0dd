/*
 * Sets StageElementBase.DestroyRestTime from destroyRestTime before reserving this object for
 * destruction, so the delay is in place first.
 */
using UnityEngine;
/// <summary>
/// 自身の破壊(遅延)
/// </summary>
public class StageElementActionSuicideDelay : StageElementActionAbstract
{
	public float destroyRestTime = 1.5f;
	public override void Execute( StageElementActionArgument arg )
	{
		UnityUtil.GetSafeComponent<StageElementBase>(this.gameObject).DestroyRestTime = destroyRestTime;
		SingletonMonoBehaviour<StageElementManager>.Instance.AddDestroyReserveList(this.gameObject);
	}
}
