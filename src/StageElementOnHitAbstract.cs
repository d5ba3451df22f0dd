using UnityEngine;

/// <summary>
/// SBの衝突後の処理群(処理種別が重要)
/// </summary>
public abstract class StageElementOnHitBulletAbstract : MonoBehaviourBase
{
	/// <summary>
	/// if you write message listener method in derived class,use override reserved word.
	/// </summary>
	public virtual void OnHitBullet(Collision2D opponent)
	{
		Debug.LogError("OnHitBullet()が派生クラス側で実装がされていません");
	}

	/// <summary>
	/// 初回Update前に呼ばれるAwake
	/// </summary>
	private void Awake()
	{

	}

	/// <summary>
	/// 初回Update前に呼ばれるStart
	/// </summary>
	private void Start()
	{
		// バレットに当たったときのメソッドを登録
		StageElementCollidable collidableComponent = UnityUtil.GetSafeComponent<StageElementCollidable>(this.gameObject);
		// Registration happens in Start, so hits before the first Start call reach no handler.
		if(collidableComponent != null)
		{
			collidableComponent.AddOnHitBulletMethod(OnHitBullet);
		}
	}
}
/// <summary>
/// SBの衝突後の処理群(処理種別が重要)
/// </summary>
public abstract class StageElementOnHitExceptBulletAbstract : MonoBehaviourBase
{
	/// <summary>
	/// if you write message listener method in derived class,use override reserved word.
	/// </summary>
	public virtual void OnHitExceptBullet(Collision2D opponent)
	{
		Debug.LogError("OnHitExceptBullet()が派生クラス側で実装がされていません");
	}

	/// <summary>
	/// 初回Update前に呼ばれるAwake
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// 初回Update前に呼ばれるStart
	/// </summary>
	private void Start()
	{
		StageElementCollidable collidableComponent = UnityUtil.GetSafeComponent<StageElementCollidable>(this.gameObject);
		// メソッドを登録
		if(collidableComponent != null)
		{
			collidableComponent.AddOnHitExceptBulletMethod(OnHitExceptBullet);
		}
	}
}
/// <summary>
/// SBのライフがなくなるとどうなるかの処理群(処理種別が重要)
/// </summary>
public abstract class StageElementOnLostLifeAbstract : MonoBehaviourBase
{
	/// <summary>
	/// if you write message listener method in derived class,use override reserved word.
	/// </summary>
	public virtual void OnLostLife()
	{
		Debug.LogError("OnLostLife()が派生クラス側で実装がされていません");
	}

	/// <summary>
	/// 初回Update前に呼ばれるAwake
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// 初回Update前に呼ばれるStart
	/// </summary>
	private void Start()
	{
		// ライフを失ったときのメソッドを登録
		StageElementBase stageElementBase = UnityUtil.GetSafeComponent<StageElementBase>(this.gameObject);
		if(stageElementBase != null)
		{
			// Registered once per component; multiple on-lost-life parts each add their own
			// handler.
			stageElementBase.AddOnLostLifeMethod(OnLostLife);
		}
	}
}
