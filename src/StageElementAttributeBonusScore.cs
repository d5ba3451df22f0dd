/*
 * Plays the bonus-zone sound and sends the AttributeBonusScore score from this object's
 * StageElementAttributeScoreSender to ScoreManager at this transform.
 */
using UnityEngine;
/// <summary>
/// ボーナス獲得
/// </summary>
public class StageElementAttributeBonusScore : StageElementAttributeAbstract
{
	/// <summary>
	/// ボーナスの獲得
	/// </summary>
	public void AddBonusScore()
	{
		StageElementAttributeScoreSender scoreSender = GetComponent<StageElementAttributeScoreSender>();
		GameSound.PlaySE(GameSound.SE.BonusZonePass);
		Score score = scoreSender.GetScore(Score.When.AttributeBonusScore);
		SingletonMonoBehaviour<ScoreManager>.Instance.AddScore(score, transform);
	}
}
