/*
 * Holds the actions an element runs for one kind of event; the empty subclasses are separate
 * component types, one per event. Awake first builds wrappers from exceptionalActionTypeList,
 * bound by guid to action components already on the object. It then adds wrappers from
 * actionTypeList and has each wrapper keep or add its component. ExecuteActionWrapperList then
 * runs the components in that order with the same argument.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ要素アクションコンテナの元
/// </summary>
public abstract class StageElementActionContainerAbstract : MonoBehaviourBase
{
	#region Public Fields （パブリック フィールド）

	/// <summary>
	/// Action types that get a new component added at Awake; Null entries are skipped.
	/// </summary>
	public List<StageElementActionType> actionTypeList;

	#endregion Public Fields (パブリック フィールド)

	#region Protected Fields （プロテクテッド フィールド）

	protected List<StageElementActionWrapper> actionWrapperList;

	#endregion Protected Fields (プロテクテッド フィールド)

	#region Public Classes （パブリック クラス）

	[System.Serializable]
	public class ExceptionalActionType
	{
		/// <summary>
		/// Must equal the exceptionalGuid of an action component already on this object for the
		/// wrapper to reuse that component.
		/// </summary>
		public string                 guid;
		public StageElementActionType actionType;
	}

	#endregion Public Classes (パブリック クラス)

	#region Public Fields （パブリック フィールド）

	public List<ExceptionalActionType> exceptionalActionTypeList;

	#endregion Public Fields (パブリック フィールド)

	#region Private Methods （プライベート メソッド）

	private void Awake()
	{
		CreateActionWrapperList();

		// An empty list only logs a warning; ExecuteActionWrapperList then returns without doing
		// anything.
		if (actionWrapperList == null || actionWrapperList.Count <= 0)
		{
			Debug.LogWarning ("actionWrapperListがnullもしくは中身が0件です\r\n" + "ゲームオブジェクト：" + this.gameObject);
			return;
		}

		foreach (StageElementActionWrapper actionWrapper in actionWrapperList)
		{
			actionWrapper.CreateFromActionType(gameObject, actionWrapperList);
		}
	}

	#endregion Private Methods (プライベート メソッド)

	#region Protected Methods （プロテクテッド メソッド）

	/// <summary>
	/// リストの作成
	/// </summary>
	private void CreateActionWrapperList()
	{
		if (actionWrapperList == null)
		{
			actionWrapperList = new List<StageElementActionWrapper>();
		}

		// 例外リストにセットされたものを追加
		if (exceptionalActionTypeList != null && exceptionalActionTypeList.Count > 0)
		{
			foreach (var item in exceptionalActionTypeList)
			{
				// Null type entries are skipped here as in the plain list.
				if(item.actionType == StageElementActionType.Null ){
					continue;
				}
				StageElementActionWrapper wrapper = new StageElementActionWrapper();
				wrapper.actionType = item.actionType;
				wrapper.Guid       = item.guid;
				// If no component matches, actionComponent stays null and CreateFromActionType
				// later adds a new one for the type.
				wrapper.SearchExceptionalComponent(this.gameObject);
				actionWrapperList.Add(wrapper);
			}
		}

		// リストにセットされたアクションタイプから作成したリストを追加
		if (actionTypeList != null && actionTypeList.Count > 0)
		{
			foreach (var actionType in actionTypeList)
			{
				if(actionType == StageElementActionType.Null ){
					continue;
				}
				StageElementActionWrapper wrapper = new StageElementActionWrapper();
				wrapper.actionType = actionType;
				actionWrapperList.Add(wrapper);
			}
		}
	}

	/// <summary>
	/// アクションの実行
	/// </summary>
	public void ExecuteActionWrapperList( StageElementActionArgument arg )
	{
		if (actionWrapperList == null || actionWrapperList.Count <= 0)
		{
			return;
		}

		foreach (StageElementActionWrapper actionWrapper in actionWrapperList)
		{
			// Runs in list order: exceptional entries first, then actionTypeList entries.
			actionWrapper.ActionComponent.Execute(arg);
		}
	}

	#endregion Protected Methods (プロテクテッド メソッド)
}
