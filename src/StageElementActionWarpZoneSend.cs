/*
 * Passes the opponent object to this object's StageElementAttributeWarpZoneSender.Send; does
 * nothing when no sender component is attached.
 */
using UnityEngine;
/// <summary>
/// ワープゾーン送信デバイスが起動
/// </summary>
public class StageElementActionWarpZoneSend : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		StageElementAttributeWarpZoneSender warpZoneSender = GetComponent<StageElementAttributeWarpZoneSender>();
		if (warpZoneSender)
		{
			warpZoneSender.Send(arg.opponentGameObject);
		}
	}
}
