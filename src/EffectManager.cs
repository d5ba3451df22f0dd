using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// エフェクトマネージャ
/// </summary>
public class EffectManager : SingletonMonoBehaviour<EffectManager>
{

	#region プロパティ変数
	/// <summary>
	/// No code adds entries to this list; it only has items removed.
	/// </summary>
	private List<EffectBase> effectList = null;		// 生成されたエフェクトリスト

	/// <summary>
	/// Objects are not deactivated at once but held until Update, so callers iterating effects this
	/// frame are not disturbed.
	/// </summary>
	private List<EffectBase> effectDestroyReserveList = null;			// 破壊するのは遅らせて最後に破壊する


	//------
	#endregion
	
	#region メソッド
	protected override void OnAwakeInitialize()
	{
		Init();
	}
	
	private void Init()
	{
		if(effectList == null)
		{
			effectList = new List<EffectBase>();
		}
		if(effectDestroyReserveList == null)
		{
			effectDestroyReserveList = new List<EffectBase>();
		}
	}


	void Update()
	{
		// 削除リストにたまったら削除処理実行
		if (effectDestroyReserveList.Count > 0)
		{
			ExecuteDestroyReserveList();
		}
	}


	/// <summary>
	/// 遅延削除リストに追加
	/// </summary>
	/// <param name="element"></param>
	public void AddDestroyReserveList(EffectBase element)
	{
		if (element != null)
		{
			effectDestroyReserveList.Add(element);
		}
	}

	/// <summary>
	/// エフェクトゲームオブジェクトを遅延削除リストに追加
	/// </summary>
	/// <param name="containEffectBaseComponent"></param>
	public void AddDestroyReserveList(GameObject containEffectBaseComponent)
	{
		if (containEffectBaseComponent != null)
		{
			// A GameObject without EffectBase gives null, and the overload below ignores
			// null.
			AddDestroyReserveList(UnityUtil.GetSafeComponent<EffectBase>(containEffectBaseComponent));
		}
	}

	/// <summary>
	/// 遅延削除リストの削除処理を実行する
	/// </summary>
	public void ExecuteDestroyReserveList()
	{
		// Deactivates rather than destroys; a DestroyGameObject effect would not destroy itself
		// while inactive.
		foreach (var element in effectDestroyReserveList)
		{
			// A reserved element may have destroyed itself since.
			if (element != null) element.gameObject.SetActive(false);
		}

		// リストから遅延破壊した配置物を削除
		effectList.RemoveAll(IsContainedDestroyReserveList);

		// Removes every entry, so the reserve list is always empty after each run, duplicates
		// included.
		effectDestroyReserveList.RemoveAll(IsContainedDestroyReserveList);
	}

	/// <summary>
	/// 遅延削除リストに存在するかどうかを判別する
	/// </summary>
	private bool IsContainedDestroyReserveList(EffectBase element)
	{
		return effectDestroyReserveList.Contains(element);
	}
	

	//------
	#endregion
}
