/*
 * Plays sound slot 1 through this object's StageElementAttributePlaySE; the sibling action plays
 * slot 0.
 */
using UnityEngine;
/// <summary>
/// SE再生 Index1
/// </summary>
public class StageElementActionPlaySEIndex1 : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		StageElementAttributePlaySE playSE = GetComponent<StageElementAttributePlaySE>();
		playSE.PlaySE(1);
	}
}
