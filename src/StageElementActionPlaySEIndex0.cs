/*
 * Plays sound slot 0 through this object's StageElementAttributePlaySE; the sibling action plays
 * slot 1.
 */
using UnityEngine;
/// <summary>
/// SE再生 Index0
/// </summary>
public class StageElementActionPlaySEIndex0 : StageElementActionAbstract
{
	public override void Execute( StageElementActionArgument arg )
	{
		StageElementAttributePlaySE playSE = GetComponent<StageElementAttributePlaySE>();
		playSE.PlaySE(0);
	}
}
