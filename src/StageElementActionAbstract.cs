/*
 * Base for actions a container runs on an element. Awake adopts a non-empty exceptionalGuid so a
 * wrapper can find this component. Subclasses override Execute.
 */
using UnityEngine;

/// <summary>
/// ステージ要素アクションの元
/// </summary>
public abstract class StageElementActionAbstract : MonoBehaviourBase
{
	private string guid;
	public  string exceptionalGuid;

	public string Guid
	{
		get { return this.guid; }
		set { this.guid = value; }
	}

	private void Awake()
	{
		if (exceptionalGuid != null && !exceptionalGuid.Equals(string.Empty))
		{
			guid = exceptionalGuid;
		}
	}

	public virtual void Execute( StageElementActionArgument arg )
	{
		Debug.LogError("派生クラスでオーバーライドされていません");
	}
}
