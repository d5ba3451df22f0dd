/*
 * Calls GetTrophy on this object's StageElementAttributeBonusTrophy, which picks sound, flag and
 * effect by its trophy type.
 */
using UnityEngine;
/// <summary>
/// アトリビュート「StageElementAttributeBonusTrophy」の取得
/// </summary>
public class StageElementActionGetBonusTrophy : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg)
	{
		StageElementAttributeBonusTrophy handle = GetComponent<StageElementAttributeBonusTrophy>();
		handle.GetTrophy();
	}
}
