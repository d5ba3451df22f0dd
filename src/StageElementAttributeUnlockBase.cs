/*
 * Holds an unlock flag that starts false; Unlock sets it, and IsUnlock reads it.
 */
using UnityEngine;

/// <summary>
/// StageElementAttributeLockBaseを有するオブジェクトにさわると、ロックが解除される。
/// </summary>
public class StageElementAttributeUnlockBase : StageElementAttributeAbstract
{
	protected bool isUnlock = false;

	public bool IsUnlock
	{
		get{ return isUnlock;}
	}

	public void Unlock()
	{
		isUnlock = true;
	}
}
