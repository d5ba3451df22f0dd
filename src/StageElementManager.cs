/*
 * Singleton that keeps the list of live stage elements and carries out their deferred destruction.
 * Elements add themselves through AddStageElementListSafe in their own Awake.
 * AddDestroyReserveList marks an element DestroyReserved and starts its destroy timer. Each Update
 * then deactivates every reserved element whose timer allows destruction, marks it Destroyed and
 * drops it from both lists. The query methods count or pick enabled elements by the attribute
 * components they carry, ElapsedTurn and BonusStart forward game events to every listed element,
 * and CreateStageElementFromTextArray builds a stage from comma-separated lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

using System.Linq;


/// <summary>
/// ステージ上の全要素リストを管理するクラス
/// </summary>
public class StageElementManager : SingletonMonoBehaviour<StageElementManager>
{
	/// <summary>
	/// 全要素リスト
	/// </summary>
	private List<StageElementBase> stageElementList = new List<StageElementBase>();
	/// <summary>
	/// 破棄実行対象リスト　ループ後に、詰め替え。
	/// </summary>
	private List<StageElementBase> stageElementDestroyReserveList = new List<StageElementBase>();

	/// <summary>
	/// 初回Update前に呼ばれるAwake
	/// </summary>
	protected override void OnAwakeInitialize()
	{
		// 初期化
		Init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		// Either list is recreated only if it is null; existing contents are kept.
		if (this.stageElementList == null)
		{
			this.stageElementList = new List<StageElementBase>();
		}
		if (this.stageElementDestroyReserveList == null)
		{
			this.stageElementDestroyReserveList = new List<StageElementBase>();
		}
	}

	/// <summary>
	/// ステージ要素生成
	/// </summary>
	public void CreateStageElement()
	{
	}

	public void CreateStageElementFromTextArray(string[] stageDataTextArray)
	{
		// コンマ区切り前提でデータを切り出してステージ要素を生成・配置
		for (int i = 0; i < stageDataTextArray.Length; i++)
		{
			// Each line needs at least six comma-separated fields: prefab type, x, y and three
			// Euler angles. For "2,1.5,-3,0,0,90" the element is placed at (1.5, -3) with a 90
			// degree rotation about Z. Fewer fields throw IndexOutOfRangeException and non-numeric
			// ones throw FormatException, which ends the whole loop; extra fields are ignored.
			string dataText = stageDataTextArray[i];

			// コンマで区切ります
			string[] splittedData = dataText.Split(',');

			// プレハブ種別
			int prefabType = int.Parse(splittedData[0]);
			// プレハブを取得
			GameObject prefab = SingletonMonoBehaviour<StageElementPrefabStore>.Instance.GetPrefab(prefabType);

			// プレハブの生成場所・回転
			Vector2 position = new Vector2(float.Parse(splittedData[1], CultureInfo.InvariantCulture), float.Parse(splittedData[2], CultureInfo.InvariantCulture));
			// The floats are parsed with the invariant culture, so the decimal separator is always
			// a dot. The prefab type goes through int.Parse with the current culture.
			Vector3 angles = new Vector3(float.Parse(splittedData[3], CultureInfo.InvariantCulture), float.Parse(splittedData[4], CultureInfo.InvariantCulture), float.Parse(splittedData[5], CultureInfo.InvariantCulture));

			// 生成
			Quaternion quat = new Quaternion();
			quat.eulerAngles = angles;
			GameObject prefabInstance = (GameObject)GameObject.Instantiate(prefab, position, quat);

			// 要素同士かぶるとインデックス0のBGを操作して親子関係が崩れる
			// BG名に連番を追加することで、この問題を防ぐことができる
			prefabInstance.name = prefabInstance.name + i.ToString("000");

			// 有効にする
			StageElementBase stageElementBase = prefabInstance.GetSafeComponent<StageElementBase>();
			// Setting Enable activates the GameObject, overriding a Hide that isHideStart set
			// during Awake.
			stageElementBase.CurrentState = StageElementBase.State.Enable;
		}
	}

	/// <summary>
	/// 毎フレーム呼ばれるUpdate
	/// </summary>
	private void Update()
	{
		// 削除予約してあるものがあれば、削除
		if (this.stageElementDestroyReserveList.Count > 0)
		{
			// Reserved elements whose timers have not finished stay in the list, so this runs
			// again every frame until they are destroyed.
			ExecuteDestroyReserveList();
		}
	}

	/// <summary>
	/// 要素リストへ登録
	/// </summary>
	/// <param name="element">要素</param>
	public void AddStageElementList(StageElementBase element)
	{
		this.stageElementList.Add(element);
	}

	/// <summary>
	/// 要素リストへ安全に登録
	/// </summary>
	/// <param name="element"></param>
	/// <returns>すでに登録済みならFALSE,実際に登録したらTRUE</returns>
	public bool AddStageElementListSafe(StageElementBase element)
	{
		bool alreadyAdded = false;
		// Linear scan over the whole list that keeps going after a match, so each registration
		// costs O(n).
		foreach (StageElementBase stageElementBase in this.stageElementList)
		{
			if (stageElementBase.Equals(element))
			{
				alreadyAdded = true;
			}
		}
		if (alreadyAdded)
		{
			return false;
		}
		else
		{
			AddStageElementList(element);
			return true;
		}
	}

	/// <summary>
	/// 削除予約リストへ登録
	/// </summary>
	/// <param name="element">要素</param>
	public void AddDestroyReserveList(StageElementBase element)
	{
		if (element != null)
		{
			// There is no duplicate check here: a second reservation adds the element again, and
			// RemoveAll later drops every copy.
			this.stageElementDestroyReserveList.Add(element);
			// 破棄予約
			element.CurrentState = StageElementBase.State.DestroyReserved;
			// 破棄タイマー有効
			element.IsEnableDestroyTimer = true;
		}
	}

	/// <summary>
	/// 削除予約リストへ登録
	/// </summary>
	/// <param name="containStageElementBaseComponent">要素を持つGameObject</param>
	public void AddDestroyReserveList(GameObject containStageElementBaseComponent)
	{
		if (containStageElementBaseComponent != null)
		{
			// The element is resolved through GetSafeComponent before it is reserved; a null
			// GameObject is ignored.
			AddDestroyReserveList(containStageElementBaseComponent.GetSafeComponent<StageElementBase>());
		}
	}

	/// <summary>
	/// 削除予約リストに登録されているものの削除を実行
	/// </summary>
	public void ExecuteDestroyReserveList()
	{
		foreach (StageElementBase destroyReserveStageElement in this.stageElementDestroyReserveList)
		{
			// Elements still counting down are skipped and left in the reserve list for a later
			// frame.
			if (destroyReserveStageElement.IsAllowDestroy)
			{
				// The object is switched off explicitly because the Destroyed state does not touch
				// activation; the GameObject itself is not destroyed.
				destroyReserveStageElement.gameObject.SetActive(false);
				destroyReserveStageElement.CurrentState = StageElementBase.State.Destroyed;
			}
		}

		// 当たり判定を解除したものを全要素リストから削除
		stageElementList.RemoveAll(IsContainedDestroyReserveList);

		// 削除したものを削除予約リストから削除
		stageElementDestroyReserveList.RemoveAll(IsContainedDestroyReserveList);
	}

	/// <summary>
	/// 破棄対象リストに触れているオブジェクトかどうかの判定
	/// </summary>
	/// <param name="element"></param>
	/// <returns></returns>
	private bool IsContainedDestroyReserveList(StageElementBase element)
	{
		// 要素ステータス確認
		if (element.CurrentState != StageElementBase.State.Destroyed)
		{
			// Elements not yet Destroyed are kept by both RemoveAll calls in
			// ExecuteDestroyReserveList. Those calls must filter stageElementList before the
			// reserve list, because reserve-list membership is this predicate's second condition.
			return false;
		}

		// 含まれている場合のみTrue
		return stageElementDestroyReserveList.Contains(element);
	}

	/// <summary>
	/// 有効な要素の数を返す
	/// </summary>
	/// <returns>有効な要素の数</returns>
	public int GetEnableCount()
	{
		// Counts elements in Enable, RenderOnly or Hide. The counters below add attribute
		// conditions to the same test.
		return stageElementList.Count(element => element.GetIsCurrentStateEnable());
	}

	public int GetUnlockKeyEnableCount()
	{
		return stageElementList.Count(element => element.GetIsCurrentStateEnable() && element.GetIsContainedUnlockKey());
	}

	public int GetNecessaryUnlockKeyEnableCount()
	{
		// Counts enabled elements that have an unlock-key component and are not unlocked. The
		// toggle version below applies the same test to the unlock-toggle component.
		return stageElementList.Count(element => element.GetIsCurrentStateEnable() && element.GetIsContainedUnlockKey()
		                              && !element.GetIsUnlock());
	}
	public int GetNecessaryUnlockToggleEnableCount()
	{
		return stageElementList.Count(element => element.GetIsCurrentStateEnable() && element.GetIsContainedUnlockToggle()
		                              && !element.GetIsUnlock());
	}

	public int GetCapsuleEnableCount()
	{
		return stageElementList.Count(element => element.GetIsCurrentStateEnable() && element.GetIsContainedCapsule());
	}

	public int GetPrisonEnableCount()
	{
		return stageElementList.Count(element => element.GetIsCurrentStateEnable() && element.GetIsContainedPrison());
	}

	public int GetBossEnableCount()
	{
		return stageElementList.Count(element => element.GetIsCurrentStateEnable() && element.GetIsContainedBoss());
	}

	/// <summary>
	/// キーが必要で、かつ、未アンロックのステージ要素　錠前がなくなると次へ進めるため
	/// </summary>
	/// <returns></returns>
	public StageElementBase GetNecessaryUnlockKeyEnableStageElement()
	{
		StageElementBase result =null;
		foreach(StageElementBase element in stageElementList)
		{
			var isEnableKeyLock = element.GetIsCurrentStateEnable() && element.GetIsContainedUnlockKey() && !element.GetIsUnlock();
			if(isEnableKeyLock)
			{
				// There is no break, so the last matching element in list order is returned, or
				// null when none matches. The three getters below work the same way.
				result = element;
			}
		}
		return result;
	}

	/// <summary>
	/// キーが必要で、かつ、未アンロックのステージ要素　錠前がなくなるとバグのため。
	/// </summary>
	/// <returns></returns>
	public StageElementBase GetNecessaryUnlockToggleEnableStageElement()
	{
		StageElementBase result =null;
		foreach(StageElementBase element in stageElementList)
		{
			var isEnableKeyLock = element.GetIsCurrentStateEnable() && element.GetIsContainedUnlockToggle() && !element.GetIsUnlock();
			if(isEnableKeyLock)
			{
				result = element;
			}
		}
		return result;
	}

	/// <summary>
	/// 監獄の檻　ボスが消滅したときに消えるため。
	/// </summary>
	/// <returns></returns>
	public StageElementBase GetPrisonEnableStageElement()
	{
		StageElementBase result =null;
		foreach(StageElementBase element in stageElementList)
		{
			var isPrison = element.GetIsCurrentStateEnable() && element.GetIsContainedPrison();
			if(isPrison)
			{
				result = element;
			}
		}
		return result;
	}

	/// <summary>
	/// ボス　監獄の檻が消滅したときに消えるため。
	/// </summary>
	/// <returns></returns>
	public StageElementBase GetBossEnableStageElement()
	{
		StageElementBase result =null;
		foreach(StageElementBase element in stageElementList)
		{
			var isBoss = element.GetIsCurrentStateEnable() && element.GetIsContainedBoss();
			if(isBoss)
			{
				result = element;
			}
		}
		return result;
	}

	/// <summary>
	/// ターン経過時に呼ばれる処理
	/// </summary>
	public void ElapsedTurn()
	{
		// ターン経過のイベントを実行するものたち
		foreach(StageElementBase element in stageElementList)
		{
			// Every element finishes OnElapsedTurn before any element runs
			// ExecuteLostRemainingTurn. Both loops enumerate stageElementList directly, so actions
			// run from them must not add to or remove from that list.
			element.OnElapsedTurn();
		}

		// 残りターンを減らすもの
		foreach(StageElementBase element in stageElementList)
		{
			element.ExecuteLostRemainingTurn();
		}
	}

	/// <summary>
	/// ボーナス突入時呼ばれる処理
	/// </summary>
	public void BonusStart()
	{
		foreach(StageElementBase element in stageElementList)
		{
			element.OnBonusStart();
		}
	}

	/// <summary>
	/// ステージ要素が持っているコンポーネントのList
	/// </summary>
	public List<T> GetContainedComponentList<T>()
	{
		var result = new List<T>();

		foreach(StageElementBase element in this.stageElementList)
		{
			// Takes at most one component per element, the one GetComponent finds; the result
			// order follows stageElementList.
			T component = element.GetComponent<T>();
			if(component != null)
			{
				result.Add(component);
			}
		}
		return result;
	}
}
