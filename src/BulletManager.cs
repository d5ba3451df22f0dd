/*
 * Tracks the bullets in play and removes them in a deferred way. CreateBulletGameObject or
 * AddBulletList registers a bullet, and AddDestroyReserveList marks it for removal.
 * ExecuteDestroyReserveList then sweeps the marked bullets, and Update runs it whenever anything
 * is reserved. IsShooting and GetShootingBullet read the same live list, so a bullet counts as in
 * play until it is swept. A bullet whose IsUsingSkill is true is skipped by the sweep and stays
 * reserved until a later sweep finds the flag false.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletManager : SingletonMonoBehaviour<BulletManager> {

  public GameObject bulletPrefab;       
  public GameObject bulletFlamePrefab;
  public GameObject bulletFlameEffectPrefab;
  public GameObject bulletParentGameObject;
  
  private List<Bullet> bulletList;
  private List<Bullet> bulletDestroyReserveList;
  private int bulletRestCount = 10;
  
  public int BulletRestCount
  {
    get
    {
      return bulletRestCount;
    }
    set
    {
      bulletRestCount = value;
    }
  }
  
  protected override void OnAwakeInitialize()
  {
    Init();
  }
  
  private void Init()
  {
    // Lists are created only when null, so calling Init again keeps any bullets already tracked.
    if(bulletList == null) bulletList = new List<Bullet>();
    if(bulletDestroyReserveList == null) bulletDestroyReserveList = new List<Bullet>();
  }
  
  // Use this for initialization
  void Start()
	{
	}

  void Update()
  {
    // Because the sweep runs here, a removal requested during a frame takes effect on the next
    // Update rather than inside the caller.
    if(bulletDestroyReserveList.Count > 0) ExecuteDestroyReserveList();
  }
  
  /// <summary>
  /// ボールが発射されているかどうかを返す
  /// </summary>
  /// <returns>ボールが発射されているかどうか</returns>
  public bool IsShooting()
  {
    if(bulletList != null && bulletList.Count > 0) return true;
    else return false;
  }

  /// <summary>
  /// 現在アクティブなボールを返す
  /// </summary>
  /// <returns></returns>
  public Bullet GetShootingBullet()
  {
    if(bulletList.Count <= 0) return null;
    else
    {
      // With several bullets in play, only the earliest registered one is returned; null means
      // none are tracked.
      return bulletList[0];
    }
  }

  /// <summary>
  /// 現在アクティブなボールを格納しているリストを返す
  /// </summary>
  /// <returns></returns>
  public List<Bullet> GetShootingBulletList()
  {
    return bulletList;
  }

  /// <summary>
  /// 指定した場所にボールを生成する
  /// </summary>
  /// <param name="createPos">生成場所</param>
  /// <returns>生成したボール</returns>
  public GameObject CreateBulletGameObject(Vector3 createPos)
  {

    GameObject bulletObj = Instantiate(bulletPrefab, createPos, bulletPrefab.transform.rotation);
    // The prefab's scale is multiplied by the character's volume, e.g. a volume of 2 doubles the
    // bullet on every axis.
    bulletObj.transform.localScale *= SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.CharaData.volume;
    bulletObj.name = bulletPrefab.name;
    bulletObj.transform.SetParent(bulletParentGameObject.transform);
    // Registration happens here, so a bullet made through this method is counted by IsShooting
    // until it is swept.
    AddBulletList(bulletObj);
    return bulletObj;
  }

  /// <summary>
  /// 指定したボールに炎エフェクトを追加する
  /// </summary>
  /// <param name="bulletGameObject">対象のボール</param>
  public void AddFlame(GameObject bulletGameObject)
  {
    GameObject flameGameObject = Instantiate(bulletFlamePrefab);
    flameGameObject.transform.SetParent(bulletGameObject.transform);
        flameGameObject.transform.position = bulletGameObject.transform.localPosition;
    flameGameObject.GetComponent<BulletFlame>().CreateFlameEffect(bulletFlameEffectPrefab);
  }

  /// <summary>
  /// ボールリストにボールを追加する
  /// </summary>
  /// <param name="bullet">ボール</param>
  public void AddBulletList(Bullet bullet)
  {
    if(bullet != null)
    {
      // No duplicate check: a bullet added twice appears twice, though the sweep's RemoveAll later
      // drops every copy.
      bulletList.Add(bullet);
    }
  }

  /// <summary>
  /// ボールリストにボールを追加する
  /// </summary>
  /// <param name="containBulletComponent">Bulletコンポーネントを含んだゲームオブジェクト</param>
  public void AddBulletList(GameObject containBulletComponent)
  {
    if(containBulletComponent != null)
    {
      AddBulletList(UnityUtil.GetSafeComponent<Bullet>(containBulletComponent));
    }
  }

  /// <summary>
  /// ボールをボールリスト内の削除予約リストに追加する
  /// </summary>
  /// <param name="bullet">ボール</param>
  public void AddDestroyReserveList(Bullet bullet)
  {
    if(bullet != null)
    {
      bulletDestroyReserveList.Add(bullet);
    }
  }

  /// <summary>
  /// ボールをボールリスト内の削除予約リストに追加する
  /// </summary>
  /// <param name="containBulletComponent">Bulletコンポーネントが含まれたゲームオブジェクト</param>
  public void AddDestroyReserveList(GameObject containBulletComponent)
  {
    if(containBulletComponent != null)
    {
      AddDestroyReserveList(UnityUtil.GetSafeComponent<Bullet>(containBulletComponent));
    }
  }

  /// <summary>
  /// 削除予約リスト内のボールを削除する
  /// </summary>
  public void ExecuteDestroyReserveList()
  {
    // Only bullets not using a skill are destroyed; the others remain in both lists for a later
    // sweep.
    foreach(Bullet bullet in bulletDestroyReserveList)
    {
      if(bullet.IsUsingSkill == false)
      {
        Destroy(bullet.gameObject);
      }
    }
    
    // bulletList must be filtered before the reserve list, because the predicate looks bullets up
    // in the reserve list; emptying it first would leave destroyed bullets in bulletList.
    bulletList.RemoveAll(IsContainedDestroyReserveList);
    bulletDestroyReserveList.RemoveAll(IsContainedDestroyReserveList);
  }

  /// <summary>
  /// 削除予約リスト内に指定したインスタンスが含まれているかどうかを返す
  /// </summary>
  /// <param name="bullet">指定したインスタンス</param>
  /// <returns>削除予約リスト内に指定したインスタンスが含まれているかどうか</returns>
  bool IsContainedDestroyReserveList(Bullet bullet)
  {
    if(bullet.IsUsingSkill)
    {
      return false;
    }
    // A bullet using a skill answers false, so both RemoveAll calls keep it and it is retried on a
    // later sweep.
    return bulletDestroyReserveList.Contains(bullet);
  }
}
