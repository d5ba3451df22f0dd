/*
 * Singleton holding six inspector-assigned block prefabs. On awake it rebuilds prefabList in a
 * fixed order. GetPrefab maps a StageElementPrefabType, or an int cast to it, to the matching
 * field.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ要素のプレハブstore　主にロード画面用
/// </summary>
public class StageElementPrefabStore : SingletonMonoBehaviour<StageElementPrefabStore>
{
	protected List<GameObject> prefabList;
	public List<GameObject> PrefabList
	{
		get
		{
			return this.prefabList;
		}
	}


	public GameObject blockCircleRed;
	public GameObject blockCircleBlue;
	public GameObject blockBoxRed;
	public GameObject blockBoxBlue;
	public GameObject blockFanRed;
	public GameObject blockFanBlue;

	/// <summary>
	/// 初回Update前に呼ばれるAwake
	/// </summary>
	protected override void OnAwakeInitialize()
	{
		base.OnAwakeInitialize();

		if(this.prefabList == null)
		{
			this.prefabList = new List<GameObject>();
		}
		// The list is cleared and refilled on each awake. Unassigned fields are added as null
		// entries, so the list always ends with six items.
		this.prefabList.Clear();

		this.prefabList.Add(blockCircleRed );
		this.prefabList.Add(blockCircleBlue );
		this.prefabList.Add(blockBoxRed );
		this.prefabList.Add(blockBoxBlue );
		this.prefabList.Add(blockFanRed );
		this.prefabList.Add(blockFanBlue );
	}

	/// <summary>
	/// 初回Update前に呼ばれるStart
	/// </summary>
	void Start()
	{

	}

	/// <summary>
	/// 種別指定でプレハブを取得します
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public GameObject GetPrefab(StageElementPrefabType type)
	{
		GameObject result = null;

		if(type == StageElementPrefabType.BlockCircleRed)
		{
			result = blockCircleRed;
		}
		else if(type == StageElementPrefabType.BlockCircleBlue)
		{
			result = blockCircleBlue;
		}
		else if(type == StageElementPrefabType.BlockBoxRed)
		{
			result = blockBoxRed;
		}
		else if(type == StageElementPrefabType.BlockBoxBlue)
		{
			result = blockBoxBlue;
		}
		else if(type == StageElementPrefabType.BlockFanRed)
		{
			result = blockFanRed;
		}
		else if(type == StageElementPrefabType.BlockFanBlue)
		{
			result = blockFanBlue;
		}
		// Any type not matched above returns null.
		return result;
	}

	/// <summary>
	/// 種別指定でプレハブを取得します
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public GameObject GetPrefab(int type)
	{
		// The int is cast without a range check, and a value with no matching branch yields null.
		// StageElementManager passes the first field of each stage data line here.
		return GetPrefab((StageElementPrefabType)type);
	}
}
