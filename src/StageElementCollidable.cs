/*
 * Adds collision handling to a stage element. Awake runs the base registration and state setup,
 * then looks for a 2D collider on the object in the order circle, box, polygon, edge and records
 * the first kind found. OnCollisionEnter2D and OnTriggerEnter2D classify the other object by
 * whether it carries a Bullet, Bomb, BulletFlame or DestroyLineLaser component. They then run the
 * matching action container with a StageElementActionArgument that carries the opponent, and each
 * callback ends by setting StageManager.IsChangedStageElement. Separate delegate lists for bullet
 * and non-bullet hits are filled by the StageElementOnHit abstract components and run through the
 * Call methods.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ上の衝突可能オブジェクト
/// プレイヤのサンドバッグ代わりにもなるので位置も可変であることが望ましい
/// </summary>
public class StageElementCollidable : StageElementBase
{
	/// <summary>
	/// Collider2D種別
	/// </summary>
	public enum Collider2DType
	{
		/// <summary>
		/// 未設定
		/// </summary>
		None = 0,

		/// <summary>
		/// 円
		/// </summary>
		Circle,

		/// <summary>
		/// 箱
		/// </summary>
		Box,

		/// <summary>
		/// ポリゴン
		/// </summary>
		Polygon,

		/// <summary>
		/// 線
		/// </summary>
		Edge,
	}

	/// <summary>
	/// 包含しているCollider2D
	/// </summary>
	protected Collider2D myCollider2D;

	/// <summary>
	/// Collider2Dの種類
	/// </summary>
	protected Collider2DType collider2DType;

	/// <summary>
	/// バレットに当たったときに呼ばれるメソッド
	/// </summary>
	/// <param name="opponent">相手側の情報</param>
	public delegate void OnHitBulletDelegate(Collision2D opponent);
	/// <summary>
	/// バレットに当たったときに呼ばれるメソッドリスト
	/// </summary>
	protected List<OnHitBulletDelegate> onHitBulletMethodList = new List<OnHitBulletDelegate>();

	/// <summary>
	/// バレット以外に当たったときに呼ばれるメソッド
	/// </summary>
	/// <param name="opponent">相手側の情報</param>
	public delegate void OnHitExceptBulletDelegate(Collision2D opponent);
	/// <summary>
	/// バレット以外に当たったときに呼ばれるメソッドリスト
	/// </summary>
	protected List<OnHitExceptBulletDelegate> onHitExceptBulletMethodList = new List<OnHitExceptBulletDelegate>();

	/// <summary>
	/// 初回Update前に呼ばれるAwake
	/// </summary>
	protected override void Awake()
	{
		// ベースクラスのAwake
		base.Awake();

		// Collider2Dのチェック
		CheckMyCollider2DComponent();
	}

	/// <summary>
	/// 初回Update前に呼ばれるStart
	/// </summary>
	protected override void Start()
	{
		// ベースクラスのStart
		base.Start();
	}

	/// <summary>
	/// 毎フレーム呼ばれるUpdate
	/// </summary>
	protected override void Update()
	{
		// ベースクラスのUpdate
		base.Update();
	}

	/// <summary>
	/// Collider2Dのチェック
	/// </summary>
	protected void CheckMyCollider2DComponent()
	{
		// nullクリア
		myCollider2D = null;
		// Both fields are reset first, so a repeated call detects the collider again from scratch.
		collider2DType = Collider2DType.None;

		// gameObjectが設定されている場合のみ
		if (this.gameObject != null)
		{
			// 全種類を探す
			if (this.myCollider2D == null)
			{
				myCollider2D = gameObject.GetComponent<CircleCollider2D>();
				// The type is set even when the lookup returns null; the next branch overwrites
				// it, and a missing collider sets it back to None below.
				collider2DType = Collider2DType.Circle;
			}

			if (this.myCollider2D == null)
			{
				myCollider2D = gameObject.GetComponent<BoxCollider2D>();
				collider2DType = Collider2DType.Box;
			}

			if (this.myCollider2D == null)
			{
				myCollider2D = gameObject.GetComponent<PolygonCollider2D>();
				collider2DType = Collider2DType.Polygon;
			}

			if (this.myCollider2D == null)
			{
				myCollider2D = gameObject.GetComponent<EdgeCollider2D>();
				collider2DType = Collider2DType.Edge;
			}
		}

		// With none of the four collider kinds present, only a warning is logged; myCollider2D
		// stays null and the type ends as None.
		if (this.myCollider2D == null)
		{
			Debug.LogWarning("Collider2Dを持っていないGameObjectです");
			collider2DType = Collider2DType.None;
		}
	}

	/// <summary>
	/// オブジェクトとオブジェクトが当たったときに発動:非トリガー
	/// </summary>
	/// <param name="opponent">相手側の情報</param>
	public void OnCollisionEnter2D(Collision2D opponent)
	{
		// gameObjectが設定されている場合のみ
		if (this.gameObject != null)
		{
			// バレットかどうか判定
			if (CheckIsBullet(opponent.gameObject))
			{
				// Only the collision path sets collision2D on the argument; trigger arguments
				// carry just the opponent object.
				StageElementActionArgument arg = new StageElementActionArgument();
				arg.opponentGameObject = opponent.gameObject;
				arg.collision2D = opponent;

				// The bullet container is fetched with GetSafeComponent, whereas the trigger
				// handlers skip silently when their container is absent. Non-bullet collisions run
				// no action, and neither delegate list is invoked from this method.
				StageElementActionContainerOnCollisionBullet containerInner = UnityUtil.GetSafeComponent<StageElementActionContainerOnCollisionBullet>(this.gameObject);
				// アクションを実行する
				containerInner.ExecuteActionWrapperList(arg);
			}
			else
			{
				// バレット以外に当たった時

			}
			// Set for every collision, bullet or not, so StageManager sees a change even when no
			// action ran.
			SingletonMonoBehaviour<StageManager>.Instance.IsChangedStageElement = true;
		}
	}

	/// <summary>
	/// オブジェクトとオブジェクトが当たったときに発動:トリガーセット
	/// </summary>
	/// <param name="opponent">相手側の情報</param>
	public void OnTriggerEnter2D(Collider2D opponent)
	{
		// gameObjectが設定されている場合のみ
		if (this.gameObject != null)
		{
			// バレットかどうか判定
			if (CheckIsBullet(opponent.gameObject))
			{
				StageElementActionArgument arg = new StageElementActionArgument();
				arg.opponentGameObject = opponent.gameObject;

				// A bullet trigger stops here; the bomb, flame and laser checks below run only for
				// non-bullet objects.
				if (this.gameObject.GetComponent<StageElementActionContainerOnTriggerBullet>() != null)
				{
					this.gameObject.GetComponent<StageElementActionContainerOnTriggerBullet>().ExecuteActionWrapperList(arg);
				}
			}
			else
			{
				Debug.Log("※※※※※※※※※※※バレット以外にOnTriggerEnter2D:" + opponent.gameObject);

				// ボムかどうか判定
				if (CheckIsBomb(opponent.gameObject))
				{
					// The bomb, flame and laser checks are independent ifs, not else-ifs. An
					// object carrying several of those components runs each matching container in
					// that order.
					StageElementActionArgument bombArg = new StageElementActionArgument();
					bombArg.opponentGameObject = opponent.gameObject;

					if (this.gameObject.GetComponent<StageElementActionContainerOnTriggerBomb>() != null)
					{
						this.gameObject.GetComponent<StageElementActionContainerOnTriggerBomb>().ExecuteActionWrapperList(bombArg);
					}
				}

				// バレットの炎かどうか判定
				if (CheckIsBulletFlame(opponent.gameObject))
				{
					StageElementActionArgument flameArg = new StageElementActionArgument();
					flameArg.opponentGameObject = opponent.gameObject;

					if (this.gameObject.GetComponent<StageElementActionContainerOnTriggerBulletFlame>() != null)
					{
						this.gameObject.GetComponent<StageElementActionContainerOnTriggerBulletFlame>().ExecuteActionWrapperList(flameArg);
					}
				}

				// 破壊ラインレーザーかどうか判定
				if (CheckIsDestroyLineLaser(opponent.gameObject)
				    && this.gameObject.GetComponent<StageElementActionContainerOnTriggerDestroyLineLaser>() != null)
				{
					// Here the container's presence is part of the condition, which has the same
					// effect as the inner null checks used for bomb and flame.
					StageElementActionArgument laserArg = new StageElementActionArgument();
					laserArg.opponentGameObject = opponent.gameObject;
					this.gameObject.GetComponent<StageElementActionContainerOnTriggerDestroyLineLaser>().ExecuteActionWrapperList(laserArg);
				}
			}

			// As with collisions, the change flag is set for every trigger that reaches this
			// point, whatever its kind.
			SingletonMonoBehaviour<StageManager>.Instance.IsChangedStageElement = true;

		}
	}

	/// <summary>
	/// バレットかどうか判定
	/// </summary>
	/// <returns><c>true</c>, if is bullet was checked, <c>false</c> otherwise.</returns>
	/// <param name="opponent">Opponent.</param>
	private bool CheckIsBullet(GameObject opponent)
	{
		// The null comparison uses Unity's overloaded operator, so a destroyed Bullet component
		// counts as absent. The other three Check methods follow the same pattern with their own
		// component type.
		bool result = false;
		Bullet bullet = opponent.GetComponent<Bullet>();
		if (bullet != null)
		{
			result = true;
		}

		return result;
	}

	/// <summary>
	/// ボムかどうか判定
	/// </summary>
	/// <param name="opponent">相手側</param>
	private bool CheckIsBomb(GameObject opponent)
	{
		bool result = false;
		Bomb bomb = opponent.GetComponent<Bomb>();
		if (bomb != null)
		{
			result = true;
		}

		return result;
	}

	/// <summary>
	/// バレットの炎かどうか判定
	/// </summary>
	/// <param name="opponent">相手側</param>
	private bool CheckIsBulletFlame(GameObject opponent)
	{
		bool result = false;
		BulletFlame bulletFlame = opponent.GetComponent<BulletFlame>();
		if (bulletFlame != null)
		{
			result = true;
		}

		return result;
	}

	/// <summary>
	/// 破壊ラインレーザーかどうか判定
	/// </summary>
	/// <param name="opponent">相手側</param>
	private bool CheckIsDestroyLineLaser(GameObject opponent)
	{
		bool result = false;
		DestroyLineLaser destroyLineLaser = opponent.GetComponent<DestroyLineLaser>();
		if (destroyLineLaser != null)
		{
			result = true;
		}

		return result;
	}

	/// <summary>
	/// シネンに当たったときに呼ばれるメソッド群を呼びます
	/// </summary>
	/// <param name="opponent">相手側</param>
	public void CallOnHitBulletMethodList(Collision2D opponent)
	{
		if (this.onHitBulletMethodList == null)
		{
			Debug.LogError("onHitBulletMethodListがNULLです");
		}

		// Runs every registered delegate in registration order with the same Collision2D. This
		// class's own collision callbacks do not call it.
		foreach (OnHitBulletDelegate method in onHitBulletMethodList)
		{
			method(opponent);
		}
	}

	/// <summary>
	/// シネンに当たったときに呼ばれるメソッドを登録します
	/// </summary>
	/// <param name="method"></param>
	public void AddOnHitBulletMethod(OnHitBulletDelegate method)
	{
		if (this.onHitBulletMethodList == null)
		{
			Debug.LogError("onHitBulletMethodListがNULLです");
		}

		// Duplicates are kept, so a handler registered twice runs twice.
		// StageElementOnHitBulletAbstract registers its OnHitBullet override here in its Start.
		onHitBulletMethodList.Add(method);
	}

	/// <summary>
	/// シネン以外に当たったときに呼ばれるメソッド群を呼びます
	/// </summary>
	/// <param name="opponent">相手側</param>
	public void CallOnHitExceptBulletMethodList(Collision2D opponent)
	{
		if (this.onHitExceptBulletMethodList == null)
		{
			Debug.LogError("onHitExceptBulletMethodListがNULLです");
		}

		foreach (OnHitExceptBulletDelegate method in onHitExceptBulletMethodList)
		{
			method(opponent);
		}
	}

	/// <summary>
	/// シネン以外に当たったときに呼ばれるメソッドを登録します
	/// </summary>
	/// <param name="method"></param>
	public void AddOnHitExceptBulletMethod(OnHitExceptBulletDelegate method)
	{
		if (this.onHitExceptBulletMethodList == null)
		{
			Debug.LogError("onHitExceptBulletMethodListがNULLです");
		}

		// Same pattern as the bullet list; this one is fed by
		// StageElementOnHitExceptBulletAbstract.
		onHitExceptBulletMethodList.Add(method);
	}
}
