/*
 * Pairs an action type with the action component it stands for, so containers can be set up as
 * lists of types. A wrapper built from an exceptional entry first tries to bind to an existing
 * component by guid through SearchExceptionalComponent. Any wrapper still unbound gets its
 * component from CreateFromActionType. That method adds the matching component to the object and
 * gives both component and wrapper a guid that is unique within the container's list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ステージエレメント アクションのラップクラス
/// （アクションはEditor上で使用してきたが、ActionTypeのリストとして継続抽出を行うために。）
/// </summary>
public class StageElementActionWrapper
{
	// アクションを生成する時のタイプ
	public StageElementActionType actionType;
	
	/// <summary>
	/// Null until SearchExceptionalComponent finds a match or CreateFromActionType adds one; the
	/// container calls Execute on it directly.
	/// </summary>
	private StageElementActionAbstract actionComponent;
	/// <summary>
	/// Private, but CreateUniqueGUID reads it on the other wrappers in the list because they share
	/// this class.
	/// </summary>
	private string guid;


	/// <summary>
	/// アクションコンポーネント
	/// </summary>
	public StageElementActionAbstract ActionComponent
	{
		get { return this.actionComponent; }
		set { this.actionComponent = value; }
	}

	/// <summary>
	/// guid
	/// </summary>
	public string Guid
	{
		get { return this.guid; }
		set { this.guid = value; }
	}

	/// <summary>
	/// アクションタイプからアクションを生成
	/// </summary>
	public void CreateFromActionType( GameObject gameObject, List<StageElementActionWrapper> actionWrapperList )
	{
		// Wrappers already bound by SearchExceptionalComponent keep their existing component and
		// guid.
		if (this.actionComponent != null)
		{
			return;
		}

		// Types with no case here, such as a newly added enum value, fall to the default branch
		// and get no component.
		switch (this.actionType)
		{
			case StageElementActionType.KillBullet:
				actionComponent = gameObject.AddComponent<StageElementActionKillBullet>();
				break;
			case StageElementActionType.Suicide: 
				actionComponent = gameObject.AddComponent<StageElementActionSuicide>();
				break;
			case StageElementActionType.SuicideDelay:
				actionComponent = gameObject.AddComponent<StageElementActionSuicideDelay>();
				break;
			case StageElementActionType.ReceiveDamage:
				actionComponent = gameObject.AddComponent<StageElementActionReceiveDamage>();
				break;
			case StageElementActionType.AddBulletRestCount:
				actionComponent = gameObject.AddComponent<StageElementActionAddBulletRestCount>();
				break;
			case StageElementActionType.ChangeColor: 
				actionComponent = gameObject.AddComponent<StageElementActionChangeColor>();
				break;
			case StageElementActionType.ChangeSwitchState: 
				actionComponent = gameObject.AddComponent<StageElementActionChangeSwitchState>();
				break;
			case StageElementActionType.HideSwitchChangeState:
				actionComponent = gameObject.AddComponent<StageElementActionHideSwitchChangeState>();
				break;
			case StageElementActionType.HideSwitchChangeStateToHide:
				actionComponent = gameObject.AddComponent<StageElementActionHideSwitchChangeStateToHide>();
				break;
			case StageElementActionType.AddBonusScore: 
				actionComponent = gameObject.AddComponent<StageElementActionAddBonusScore>();
				break;
			case StageElementActionType.AddSkillRestCount:
				actionComponent = gameObject.AddComponent<StageElementActionAddSkillRestCount>();
				break;
			case StageElementActionType.GetBonusTrophy:
				actionComponent = gameObject.AddComponent<StageElementActionGetBonusTrophy>();
				break;
			case StageElementActionType.FlashingSprite:
				actionComponent = gameObject.AddComponent<StageElementActionFlashingSprite>();
				break;
			case StageElementActionType.PlaySEIndex0:
				actionComponent = gameObject.AddComponent<StageElementActionPlaySEIndex0>();
				break;
			case StageElementActionType.PlaySEIndex1:
				actionComponent = gameObject.AddComponent<StageElementActionPlaySEIndex1>();
				break;
			case StageElementActionType.WarpZoneSend:
				actionComponent = gameObject.AddComponent<StageElementActionWarpZoneSend>();
				break;
			case StageElementActionType.SubtrationTurn:
				actionComponent = gameObject.AddComponent<StageElementActionSubtrationTurn>();
				break;
			case StageElementActionType.GameOver:
				actionComponent = gameObject.AddComponent<StageElementActionGameOver>();
				break;
			case StageElementActionType.ParticleTestExplosion:
				actionComponent = gameObject.AddComponent<StageElementActionParticleTestExplosion>();
				break;
			case StageElementActionType.ParticleTestExplosion2:
				actionComponent = gameObject.AddComponent<StageElementActionParticleTestExplosion2>();
				break;
			case StageElementActionType.BumperMPE:
				actionComponent = gameObject.AddComponent<StageElementActionBumperMPE>();
				break;
			case StageElementActionType.FlameMPE:
				actionComponent = gameObject.AddComponent<StageElementActionFlameMPE>();
				break;
			case StageElementActionType.BombMPE:
				actionComponent = gameObject.AddComponent<StageElementActionBombMPE>();
				break;
			case StageElementActionType.SkillPlusMPE:
				actionComponent = gameObject.AddComponent<StageElementActionSkillPlusMPE>();
				break;
			case StageElementActionType.SaveBulletOPE:
				actionComponent = gameObject.AddComponent<StageElementActionSaveBulletOPE>();
				break;
			case StageElementActionType.SmallThunderOPE:
				actionComponent = gameObject.AddComponent<StageElementActionSmallThunderOPE>();
				break;
			case StageElementActionType.SkullCPE:
				actionComponent = gameObject.AddComponent<StageElementActionSkullCPE>();
				break;
			case StageElementActionType.BulletPlusUIE:
				actionComponent = gameObject.AddComponent<StageElementActionBulletPlusUIE>();
				break;
			case StageElementActionType.SkillPlusUIE:
				actionComponent = gameObject.AddComponent<StageElementActionSkillPlusUIE>();
				break;
			default:
				// Returns before the guid step, leaving actionComponent null and Guid unchanged.
				Debug.LogError("AddComponent()が未実装のアクションタイプ「" + this.actionType.ToString() + "」です");
				return;
		}

		// Storing the same guid on component and wrapper links them, the same link
		// SearchExceptionalComponent looks up.
		string newGUID = CreateUniqueGUID(actionWrapperList);
		actionComponent.Guid = newGUID;
		this.Guid = newGUID;
	}

	/// <summary>
	/// 特別アクションコンポーネントのガイドを検索して紐づける
	/// </summary>
	public void SearchExceptionalComponent( GameObject gameObject )
	{
		// Matches against each action's Guid, which that action's Awake copies from a non-empty
		// exceptionalGuid.
		StageElementActionAbstract[] components =  gameObject.GetComponents<StageElementActionAbstract>();
		foreach (StageElementActionAbstract component in components)
		{
			// Expects this.guid to be set beforehand, as the container does; with several matches
			// the last one wins, and with none actionComponent is left unchanged.
			if (component.Guid != null && !component.Guid.Equals(string.Empty) && this.guid.Equals(component.Guid))
			{
				this.actionComponent = component;
			}
		}
	}
	
	/// <summary>
	/// GUIDを生成
	/// </summary>
	private static string CreateGUID()
	{
		// Returns the default 36-character hyphenated string form of a new random Guid.
		return System.Guid.NewGuid().ToString();
	}	
	
	/// <summary>
	/// GUIDを生成（ユニークになるまで作る）
	/// </summary>
	public static string CreateUniqueGUID( List<StageElementActionWrapper> list)
	{
		// Regenerates until the value equals no wrapper's guid; null guids never match, so an
		// empty list or unbound wrappers pass on the first try.
		string createdGUID = string.Empty;
		while (true)
		{
			bool isUnique = true;
			createdGUID = CreateGUID();
			// Scans the whole list even after a match; isUnique only decides whether to loop
			// again.
			for (int i = 0; i < list.Count; i++)
			{
				// string.Equals compares ordinally, so strings differing only in case count as
				// different.
				if (createdGUID.Equals(list[i].guid))
				{
					isUnique = false;
				}
			}
			// ユニークが確認できたら、繰り返しを終了
			if (isUnique == true)
			{
				break;
			}
		}
		return createdGUID;
	}
}
