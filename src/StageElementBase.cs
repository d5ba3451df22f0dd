/*
 * Base component for every stage element. On Awake it registers itself with StageElementManager
 * and moves to Hide or Enable according to isHideStart. The CurrentState setter turns some states
 * into GameObject activation. ReceiveDamage routes a hit either to the highest-priority
 * StageElementPartAbstract on the same object or to the element's own life. When life first drops
 * to zero or below, it plays a sound, runs the OnLostLife action container and sends any
 * OnLostLife score. Update runs the destroy countdown that the manager's reserve list waits on,
 * and turn, remaining-turn and bonus events each run their optional action container.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ要素の最も基本となるクラス
/// </summary>
public abstract class StageElementBase : MonoBehaviourBase
{
	/// <summary>
	/// 状態
	/// </summary>
	public enum State
	{
		/// <summary>
		/// 未設定
		/// </summary>
		NotSet = 0,

		/// <summary>
		/// 初期化済み(見えないし動かない:内部的にはGameObject.active==false)
		/// </summary>
		Initialized,

		/// <summary>
		/// 有効(表示する、全機能が働いている:内部的にGameObject.active==true)
		/// </summary>
		Enable,

		/// <summary>
		/// 表示のみ有効(表示はするけど動かない == どうかつく用)
		/// </summary>
		RenderOnly,

		/// <summary>
		/// 一時的に見えなくする：以降の状態処理は止まっている(時間停止中にブロックを見えなくするのに使える)
		/// </summary>
		Hide,

		/// <summary>
		/// 破棄予約中(DestroyReserveList処理後に見えなくする:内部的にGameObject.active==false)
		/// </summary>
		DestroyReserved,

		/// <summary>
		/// 破棄済み(見えないし動かないし戻らない)
		/// </summary>
		Destroyed,
	}

	/// <summary>
	/// 状態
	/// </summary>
	private State currentState;
	/// <summary>
	/// 状態のプロパティ
	/// </summary>
	public State CurrentState
	{
		get
		{
			return this.currentState;
		}
		set
		{
			// Only Enable, RenderOnly and Hide change GameObject activation. NotSet, Initialized,
			// DestroyReserved and Destroyed just store the value, so a reserved element keeps
			// whatever activation it had and its Update keeps counting down the destroy timer.
			this.currentState = value;
			if (this.currentState == State.Enable)
			{
				this.gameObject.SetActive(true);
			}
			else if (this.currentState == State.RenderOnly)
			{
				this.gameObject.SetActive(true);
			}
			else if (this.currentState == State.Hide)
			{
				// Hide deactivates the object, so Unity stops calling its Update and the destroy
				// countdown pauses while the element is hidden. CheckEnable still counts Hide as
				// enabled.
				this.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// ライフ
	/// </summary>
	public int life = LifeDefault;
	/// <summary>
	/// ライフ期限：Int.Max
	/// </summary>
	public const int LifeInfinity = int.MaxValue;
	/// <summary>
	/// ライフデフォルト：１０００
	/// </summary>
	public const int LifeDefault = 1000;
	/// <summary>
	/// ライフを失ったときに呼ばれるメソッド
	/// </summary>
	public delegate void OnLostLifeDelegate();
	/// <summary>
	/// ライフを失ったときに呼ばれるメソッドリスト
	/// </summary>
	protected List<OnLostLifeDelegate> onLostLifeMethodList = new List<OnLostLifeDelegate>();

	/// <summary>
	/// 初期状態で非表示
	/// </summary>
	public bool isHideStart = false;

	/// <summary>
	/// 破棄タイマー有効かどうか
	/// </summary>
	protected bool isEnableDestroyTimer;
	/// <summary>
	/// 破棄タイマーの有効かどうかのプロパティ
	/// </summary>
	public bool IsEnableDestroyTimer
	{
		get
		{
			return this.isEnableDestroyTimer;
		}
		set
		{
			this.isEnableDestroyTimer = value;
		}
	}

	/// <summary>
	/// 破棄までの残り時間
	/// </summary>
	protected float destroyRestTime;
	/// <summary>
	/// 破棄までの残り時間のプロパティ
	/// </summary>
	public float DestroyRestTime
	{
		get
		{
			return this.destroyRestTime;
		}
		set
		{
			this.destroyRestTime = value;
		}
	}

	/// <summary>
	/// 破棄可能フラグ
	/// </summary>
	protected bool isAllowDestroy;
	/// <summary>
	/// 破棄可能フラグのプロパティ
	/// </summary>
	public bool IsAllowDestroy
	{
		get
		{
			return this.isAllowDestroy;
		}
	}

	/// <summary>
	/// 初回Update前に呼ばれるAwake
	/// </summary>
	protected virtual void Awake()
	{
		// StageElementManagerへ登録
		SingletonMonoBehaviour<StageElementManager>.Instance.AddStageElementListSafe(this);

		// 状態の初期設定
		InitializeState();
	}

	/// <summary>
	/// 状態の初期設定
	/// </summary>
	private void InitializeState()
	{
		// Hide or Enable
		CurrentState = this.isHideStart ? State.Hide : State.Enable;
	}

	/// <summary>
	/// 初回Update前に呼ばれるStart
	/// </summary>
	protected virtual void Start()
	{

	}

	/// <summary>
	/// 毎フレーム呼ばれるUpdate
	/// </summary>
	protected virtual void Update()
	{
		// 有効かつ破棄可能でなかったら
		if (this.isEnableDestroyTimer && this.isAllowDestroy == false)
		{
			// 残り時間を減らす
			this.destroyRestTime -= Time.deltaTime;
			// 0秒以下になったら破棄可能
			if (this.destroyRestTime <= 0)
			{
				// isAllowDestroy is never reset here, so once set the element stays destroyable.
				// With DestroyRestTime 0.5 at 60 fps (deltaTime about 0.0167) it flips after about
				// 30 frames; left at its default of 0, it flips on the first Update after the
				// timer is enabled.
				this.isAllowDestroy = true;
			}
		}
	}

	/// <summary>
	/// ダメージを受けて現在のブロックの残りライフを返す
	/// </summary>
	/// <param name="damage">ダメージ</param>
	/// <param name="damageType">ダメージ種別</param>
	/// <returns>ブロックの残りライフ</returns>
	public int ReceiveDamage(int damage,DamageType damageType)
	{
		// There are three cases. Attack tries the part components first; any other set type goes
		// straight to the life counter; NotSet logs an error and leaves both flags false, so life
		// is returned unchanged.
		bool wasHitDamageAttribute = false;
		// ATTRIBUTEを持っていたらダメージ処理を依頼
		bool callStageElementBase = false;

		if( damageType == DamageType.Attack)
		{
			wasHitDamageAttribute = true;
			callStageElementBase = true;

		}
		else if(damageType != DamageType.NotSet)
		{
			// 現在ATTACK以外はatrributeクラスはまだ未実装なのでnonattributeの処理へ行きます
			wasHitDamageAttribute = false;
			callStageElementBase = true;
		}
		else	// 上記以外はError
		{
			Debug.LogError("ダメージタイプが未設定です");
		}

		if(wasHitDamageAttribute)
		{
			// GetComponents returns an empty array when no part exists. In that case
			// callStageElementBase stays true and Attack damage falls through to the life counter
			// below.
			StageElementPartAbstract[] damageAttributeComponent = GetComponents<StageElementPartAbstract>();

			StageElementPartAbstract currentMainAttribute = null;
			// 取得できた場合　プライオリティの高いattributeへ処理を依頼します
			if(damageAttributeComponent != null && damageAttributeComponent.Length>0)
			{
				// 初期値を持たせる
				currentMainAttribute = damageAttributeComponent[0];
				for(int i = 0; i < damageAttributeComponent.Length ;i++)
				{
					// Strict greater-than keeps the earliest component among equal priorities; for
					// example, priorities [2, 5, 5] select the one at index 1.
					if(damageAttributeComponent[i].priority > currentMainAttribute.priority)
					{
						currentMainAttribute = damageAttributeComponent[i];
					}
				}

				// The chosen part handles the damage entirely: life is left untouched and returned
				// as it is.
				currentMainAttribute.OnReceiveDamage(damage,damageType);
				// 処理が成功したら下記シーケンスは動作しないように
				callStageElementBase = false;
			}
		}

		if(!callStageElementBase)
		{
			return this.life;
		}

		// 実際、現在のライフ
		int lastLife = life;

		// ブロックのライフを減らす
		life -= damage;

		// ブロックのライフが0になったら
		if (life <= 0 && lastLife > 0)
		{
			// The lost-life effects fire only on the hit that crosses from above zero to zero or
			// below. With life 1000 and four hits of 300, life goes 700, 400, 100, -200 and only
			// the fourth hit triggers. A fifth hit sees lastLife -200 and triggers nothing. Damage
			// types other than Attack and Bomb play no sound.
			if(damageType == DamageType.Attack)
			{
				GameSound.PlaySE(GameSound.SE.BlockGeneric);
			}
			else if(damageType == DamageType.Bomb)
			{
				GameSound.PlaySE(GameSound.SE.SkillHit);
			}

			// アクションを実行する
			StageElementActionArgument arg = new StageElementActionArgument();
			// Unlike the turn and bonus handlers, this container is fetched with GetSafeComponent
			// rather than checked for null. The argument is created empty, with no opponent set.
			StageElementActionContainerOnLostLife containerInner = UnityUtil.GetSafeComponent<StageElementActionContainerOnLostLife>(this.gameObject);
			containerInner.ExecuteActionWrapperList(arg);

			// オンロストライフで送るスコア
			StageElementAttributeScoreSender scoreSender =  this.GetComponent<StageElementAttributeScoreSender>();
			// A score is sent only when the element has a score sender and that sender returns a
			// score for OnLostLife; if either is missing, scoring is skipped.
			if(scoreSender != null)
			{
				Score loseLifeScore =  scoreSender.GetScore(Score.When.OnLostLife);
				if(loseLifeScore != null)
				{
					// スコアの送信
					SingletonMonoBehaviour<ScoreManager>.Instance.AddScore(loseLifeScore,this.transform);
				}
			}
		}

		// The returned life can be negative, because it is not clamped at zero.
		return life;
	}
	private bool CheckEnable()
	{
		// Hide counts as enabled, so hidden elements are included in the manager's counts. NotSet,
		// Initialized, DestroyReserved and Destroyed are not included.
		return CurrentState == State.Enable || CurrentState == State.RenderOnly || CurrentState == State.Hide;
	}
	public bool GetIsCurrentStateEnable()
	{
		return CheckEnable();
	}

	public bool GetIsContainedUnlockKey()
	{
		// Uses UnityEngine.Object's bool conversion, which is false for a missing or destroyed
		// component. The other GetIsContained methods below work the same way.
		return GetComponent<StageElementAttributeUnlockKey>() ? true : false;
	}

	public bool GetIsContainedUnlockToggle()
	{
		return GetComponent<StageElementAttributeUnlockToggle>() ? true : false;
	}

	public bool GetIsUnlock()
	{
		// Returns false when the object has no unlock attribute, so false alone does not tell
		// whether the element has one.
		bool isUnlock=false;
		StageElementAttributeUnlockBase unlockAttribute= GetComponent<StageElementAttributeUnlockBase>();
		if(unlockAttribute)
		{
			isUnlock = unlockAttribute.IsUnlock;

		}

		return isUnlock;
	}

	public bool GetIsContainedCapsule()
	{
		return GetComponent<StageElementAttributeCapsule>() ? true : false;
	}

	public bool GetIsContainedPrison()
	{
		return GetComponent<StageElementAttributePrison>() ? true : false;
	}

	public bool GetIsContainedBoss()
	{
		return GetComponent<StageElementAttributeBoss>() ? true : false;
	}

	/// <summary>
	/// ターン経過時に呼ばれる処理
	/// </summary>
	public void OnElapsedTurn()
	{
		// アクションを実行する
		StageElementActionContainerOnElapsedTurn containerInner = this.gameObject.GetComponent<StageElementActionContainerOnElapsedTurn>();
		// The container is optional; an element without one ignores turn events.
		if(containerInner)
		{
			StageElementActionArgument arg = new StageElementActionArgument();
			containerInner.ExecuteActionWrapperList(arg);
		}
	}

	/// <summary>
	/// LostRemainingTurn
	/// </summary>
	public void ExecuteLostRemainingTurn()
	{
		// 残りターンを減らす属性を持っていなければ何もしない
		StageElementAttributeSubtractionTurn subtractionTurn = this.gameObject.GetComponent<StageElementAttributeSubtractionTurn>();
		// Both conditions must hold before any action runs: the element has the subtraction-turn
		// attribute, and that attribute reports its remaining turns as lost.
		if(subtractionTurn == null)
		{
			return;
		}

		// 残りターンを失っていなければ何もしない
		if(!subtractionTurn.IsLostRemainingTurn())
		{
			return;
		}

		// アクションを実行する
		StageElementActionContainerOnLostRemainingTurn containerInner = this.gameObject.GetComponent<StageElementActionContainerOnLostRemainingTurn>();

		if(containerInner)
		{
			StageElementActionArgument arg = new StageElementActionArgument();
			containerInner.ExecuteActionWrapperList(arg);
		}
	}

	/// <summary>
	/// ボーナス突入時呼ばれる処理
	/// </summary>
	public void OnBonusStart()
	{
		// アクションを実行する
		StageElementActionContainerOnBonusStart containerInner = this.gameObject.GetComponent<StageElementActionContainerOnBonusStart>();
		// Same optional-container pattern as OnElapsedTurn.
		if(containerInner)
		{
			StageElementActionArgument arg = new StageElementActionArgument();
			containerInner.ExecuteActionWrapperList(arg);
		}
	}

	/// <summary>
	/// ライフを失ったときに呼ばれるメソッド群を呼びます
	/// </summary>
	public void CallOnLostLifeMethodList()
	{
		if (this.onLostLifeMethodList == null)
		{
			Debug.LogError("onLostLifeMethodListがNULLです");
		}

		// Delegates run in registration order. StageElementOnLostLifeAbstract components register
		// theirs in their Start, so a call made before those Start methods run reaches fewer
		// delegates.
		foreach (OnLostLifeDelegate method in onLostLifeMethodList)
		{
			method();
		}
	}

	/// <summary>
	/// ライフを失ったときに呼ばれるメソッドを登録します
	/// </summary>
	/// <param name="method"></param>
	public void AddOnLostLifeMethod(OnLostLifeDelegate method)
	{
		if (this.onLostLifeMethodList == null)
		{
			Debug.LogError("onLostLifeMethodListがNULLです");
		}

		// There is no duplicate check, so a method registered twice runs twice per call.
		onLostLifeMethodList.Add(method);
	}
}
