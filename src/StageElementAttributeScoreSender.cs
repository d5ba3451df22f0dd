/*
 * Holds a list of scores keyed by when they apply and looks them up by that key. With duplicate
 * keys, the first match in list order wins, and GetScore returns null when there is no match.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageElementAttributeScoreSender : StageElementAttributeAbstract
{
	public List<Score> scoreList = new List<Score>();

	public bool isContained(Score.When when)
	{
		foreach(Score score in scoreList){
			if(score.when == when){
				return true;
			}
		}

		return false;
	}

	public Score GetScore(Score.When when)
	{
		foreach(Score score in scoreList){
			if(score.when == when){
				return score;
			}
		}

		return null;
	}
}
