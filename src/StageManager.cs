using UnityEngine;

/// <summary>
/// ステージ管理
/// </summary>
public class StageManager : SingletonMonoBehaviour<StageManager>
{
	/// <summary>
	/// Set after every collision or trigger of a collidable element; Stage.Update clears it once it
	/// has refreshed the target counts.
	/// </summary>
	private bool isChangedStageElement = false;
	public bool IsChangedStageElement
	{
		get
		{
			return this.isChangedStageElement;
		}
		set
		{
			this.isChangedStageElement = value;
		}
	}

	/// <summary>
	/// 初回Update前に呼ばれるAwake
	/// </summary>
	protected override void OnAwakeInitialize()
	{
		Init();
	}

	private void Init()
	{

	}
}
