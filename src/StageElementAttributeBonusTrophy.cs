/*
 * Awards one trophy tier: it plays the trophy sound, sets the matching flag on SceneGame and
 * spawns that tier's effect at this position.
 */
using UnityEngine;
/// <summary>
/// トロフィー取得
/// </summary>
public class StageElementAttributeBonusTrophy : StageElementAttributeAbstract
{
	public enum Type
	{
		NotSet = -1,
		Bronze = 0,
		Silver = 1,
		Gold = 2,
	}
	/// <summary>
	/// Must be set in the inspector; left at NotSet, GetTrophy only logs an error and awards
	/// nothing.
	/// </summary>
	public Type trophyType = Type.NotSet;

	/// <summary>
	/// トロフィーの獲得
	/// </summary>
	public void GetTrophy()
	{
		// Each tier sets only its own flag, so repeated calls replay the sound and effect but
		// leave the other tiers' flags alone.
		if (trophyType == Type.Bronze)
		{
			GameSound.PlaySE(GameSound.SE.TrophyGet);
			SingletonMonoBehaviour<SceneGame>.Instance.IsGetBroTrophy = true;
			Instantiate(Resources.Load(ResourcePath.Effects() + "EffectGetTrophyBronze"), transform.position, Quaternion.identity);
		}
		else if (trophyType == Type.Silver)
		{
			GameSound.PlaySE(GameSound.SE.TrophyGet);
			SingletonMonoBehaviour<SceneGame>.Instance.IsGetSilTrophy = true;
			Instantiate(Resources.Load(ResourcePath.Effects() + "EffectGetTrophySilver"), transform.position, Quaternion.identity);
		}
		else if (trophyType == Type.Gold)
		{
			GameSound.PlaySE(GameSound.SE.TrophyGet);
			SingletonMonoBehaviour<SceneGame>.Instance.IsGetGolTrophy = true;
			Instantiate(Resources.Load(ResourcePath.Effects() + "EffectGetTrophyGold"), transform.position, Quaternion.identity);
		}
		else if (trophyType == Type.NotSet)
		{
			Debug.LogError("trophyType == NotSet");
		}
	}
}
