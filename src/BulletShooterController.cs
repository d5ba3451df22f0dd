/*
 * Controls the launcher that fires bullets. Start picks sprites and gauge sizes from the
 * character's technique rank and sets a force range around a base of 300. Drag input then turns
 * the launcher about Z through OperateDir and changes its force through OperatePower. Both end by
 * recomputing addForceVector from the current rotation and force. ShootBullet asks BulletManager
 * for a bullet at the turret child and gives it that vector as an impulse. OnMouseButtonDown must
 * be called at touch start so that OperatePower measures the drag from the force held at that
 * moment.
 */
using UnityEngine;
public class BulletShooterController : MonoBehaviourBase
{


  public GameObject bulletShooterRootGameObject;  
  private GameObject bulletShooterGaugeMaskGameObject;  
  
  private float addForcePowerBase = 300f;
  private float addForcePower;  
  private float addForcePowerMin;
  private float addForcePowerMax;
  private Vector2 addForceVector;
  private float startForcePower; 

  public Vector2 AddForceVector { get{ return addForceVector;} }
  

  private int techniqueRank = 1;
  private float gaugeMaxScaleY = 39;
  
  /// Use this for initialization
  void Start() 
	{
    techniqueRank = SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.CharaData.techniqueRank;
    // ToString("00") pads the rank to two digits, so rank 3 loads "shooter_03_base" and
    // "shooter_03_gauge".
    string baseResourceName = "shooter_" + techniqueRank.ToString("00") + "_base";
    
    Sprite baseSprite = Resources.Load<Sprite>(ResourcePath.BulletShooter() + baseResourceName);
    bulletShooterRootGameObject.GetComponent<SpriteRenderer>().sprite = baseSprite;

    string gaugeResourceName = "shooter_" + techniqueRank.ToString("00") + "_gauge";
    Sprite GaugeSprite = Resources.Load<Sprite>(ResourcePath.BulletShooter() + gaugeResourceName);
    bulletShooterRootGameObject.transform.FindChild("BulletShooterGauge").GetComponent<SpriteRenderer>().sprite = GaugeSprite;    

    bulletShooterGaugeMaskGameObject = bulletShooterRootGameObject.transform.FindChild("BulletShooterGaugeMask").gameObject;
    Vector3 gaugeMaskPosition = bulletShooterGaugeMaskGameObject.transform.localPosition;

    // Each rank from 1 to 6 sets its own mask offset and full gauge height; any other rank keeps
    // the mask's scene position and the default height of 39.
    if(techniqueRank == 1)
    {
      gaugeMaskPosition.y = -0.25f; 
      gaugeMaxScaleY = 8f;
    }
    else if(techniqueRank == 2)
    {
      gaugeMaskPosition.y = -0.4f; 
      gaugeMaxScaleY = 14f;
    }
    else if(techniqueRank == 3)
    {
      gaugeMaskPosition.y = -0.55f; 
      gaugeMaxScaleY = 21f;
    }
    else if(techniqueRank == 4)
    {
      gaugeMaskPosition.y = -0.78f; 
      gaugeMaxScaleY = 29f;
    }
    else if(techniqueRank == 5)
    {
      gaugeMaskPosition.y = -0.9f; 
      gaugeMaxScaleY = 35f;
    }        
    else if(techniqueRank == 6)
    {
      gaugeMaskPosition.y = -1.05f; 
      gaugeMaxScaleY = 39f;
    }
    bulletShooterGaugeMaskGameObject.transform.localPosition = gaugeMaskPosition;
    
    addForcePower = addForcePowerBase;
    startForcePower = addForcePower;
    // The range is centred on the base and widened by the technique value, e.g. technique 50 gives
    // 250 to 350, and the starting force of 300 puts the gauge at its midpoint.
    addForcePowerMin = addForcePowerBase - SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.CharaData.technique;
    addForcePowerMax = addForcePowerBase + SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.CharaData.technique;
    SetScaleFromAddForcePower(addForcePower, addForcePowerMin, addForcePowerMax);
    
    // Done last so the first vector uses the starting force and the launcher's current rotation.
    CalcAddForceVector();    
        
	}
  
  // Update is called once per frame
  void Update(){
    
  }
  
  /// <summary>
  /// ボールを発射する
  /// </summary>
  /// <param name="isFlame">炎エフェクトをつけるかどうか</param>
  /// <returns>発射したボールオブジェクト</returns>
  public GameObject ShootBullet(bool isFlame)
  {
    GameObject bulletTurretGameObject = bulletShooterRootGameObject.transform.FindChild("BulletShooterTurret").gameObject;
    Vector3 createPos = bulletTurretGameObject.transform.position;


    GameObject shootBulletObj = SingletonMonoBehaviour<BulletManager>.Instance.CreateBulletGameObject(createPos);
    // The impulse is the force vector times the fixed timestep, e.g. a force of 300 with a 0.02 s
    // step gives an impulse of magnitude 6.
    shootBulletObj.GetComponent<Rigidbody2D>().AddForce(addForceVector * Time.fixedDeltaTime, ForceMode2D.Impulse);
    if(isFlame == true)
    {
      SingletonMonoBehaviour<BulletManager>.Instance.AddFlame(shootBulletObj);
    }
    
    return shootBulletObj;
  }
  
  
  /// <summary>
  /// ボールを発射する
  /// </summary>
  /// <param name="rotZ">発射する角度</param>
  /// <param name="isFlame">炎エフェクトをつけるかどうか</param>
  public void ShootBullet(float rotZ, bool isFlame)
  {
    
    // The rotation is set before recomputing the vector because CalcAddForceVector reads the angle
    // from the transform; shooting first would use the old direction.
    bulletShooterRootGameObject.transform.rotation = Quaternion.Euler(0, 0, rotZ);
    CalcAddForceVector();
    ShootBullet(isFlame);
  }
  
  /// <summary>
  /// タッチ開始のタイミングで呼ばれる
  /// </summary>
  public void OnMouseButtonDown()
  {
    // Captures the force at touch start; OperatePower adds the drag offset to this value, so each
    // drag continues from where the last one left off.
    startForcePower = addForcePower;
  }
  
  /// <summary>
  /// ボールの角度操作を行う
  /// </summary>
  /// <param name="currentTapPosition">現在のタッチ位置</param>
  /// <param name="oldTapPosition">前回のタッチ位置</param>
  public void OperateDir(Vector2 currentTapPosition, Vector2 oldTapPosition)
  {
    //ボールに与える引力ベクトルを回転させる
    Vector3 currentWorldPoint = Camera.main.ScreenToWorldPoint(currentTapPosition);
    Vector3 oldWorldPoint = Camera.main.ScreenToWorldPoint(oldTapPosition);
    
    // Only horizontal movement turns the launcher: its sign gives the direction and its size the
    // amount.
    float disX = currentWorldPoint.x - oldWorldPoint.x;
    
    //左に滑られていた場合は角度(強さ)の符号をマイナスにする
    float modSign = disX > 0 ? 1 : -1;
    
    disX = Mathf.Abs(disX);
    if(disX > 0)
    {
    }
    
    float min = 0.25f; //回転比率を求める値の最小
    float max = 0.4f; //MAXのブレを調整する値
    
    // Distances between 0.25 and 0.4 world units are stretched onto 0.25 to 1.5, e.g. 0.325 gives
    // ratio 0.5 and a result of 0.875; anything above 0.4 becomes 1.5, and values up to 0.25 or
    // exactly 0.4 pass unchanged.
    if(min<disX && disX<max)
    {
      float ratio = (disX-min) / (max-min);
      
      disX = Mathf.Lerp(min, 1.5f, ratio); //とりあえずのMAX
    }
    else if(disX>max)
    {
      disX = 1.5f;
    }
    else if(disX<0.05f)
    {
    }
    // Multiplying by 10 turns the distance into degrees added to the current angle, so the 1.5
    // maximum turns 15 degrees per call.
    float modZ = modSign * disX * 10f + bulletShooterRootGameObject.transform.rotation.eulerAngles.z;

    // eulerAngles.z is read in 0 to 360, so the allowed arc wraps across 0: angles past 80.6 on
    // one side snap to 80.6, and those past 278.1 (81.9 below 0) snap to 278.1. Sums outside 0 to
    // 360, such as 370 or -10, are not clamped here; Quaternion.Euler wraps them to 10 and 350.
    if(80.6f < modZ && modZ < 180f)
    {
      modZ = 80.6f;
    }
    else if(278.1f > modZ && modZ > 180)
    {
      modZ = 278.1f;
    }
    
    bulletShooterRootGameObject.transform.rotation = Quaternion.Euler(0, 0, modZ);
    
    CalcAddForceVector();
  }
  
  /// <summary>
  /// ボールの発射力操作を行う
  /// </summary>
  /// <param name="currentTapPosition">現在のタッチ位置</param>
  /// <param name="startTapPosition">起点のタッチ位置</param>
  public void OperatePower(Vector2 currentTapPosition, Vector2 startTapPosition)
  {
    // Screen y grows upward, so dragging down raises the force: with a start of 300, moving 20
    // pixels down gives 300 + 30 = 330 before clamping.
    addForcePower = -1.5f*(currentTapPosition.y-startTapPosition.y) + startForcePower;
    
    if(addForcePower > addForcePowerMax)
      addForcePower = addForcePowerMax;
    
    if(addForcePower < addForcePowerMin)
      addForcePower = addForcePowerMin;
    
    SetScaleFromAddForcePower(addForcePower, addForcePowerMin, addForcePowerMax);
    CalcAddForceVector();
  }
  
  /// <summary>
  /// ボールに与える加速度のベクトルを計算する
  /// </summary>
  private void CalcAddForceVector()
  {
    //現在の回転角度と強さに応じたベクトルを返す.
    float deg = bulletShooterRootGameObject.transform.rotation.eulerAngles.z;
    // At 0 degrees the vector is (0, -force), pointing straight down; at 90 degrees it is (force,
    // 0).
    addForceVector.x = Mathf.Sin(deg*Mathf.PI/180f) * addForcePower;
    addForceVector.y = -1f*Mathf.Cos(deg*Mathf.PI/180f) * addForcePower;
    
  }
  
  /// <summary>
  /// 回転の二倍操作がされないように回転を0にする
  /// </summary>
  public void ResetRotation()
  {
    bulletShooterRootGameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
  }
  
  /// <summary>
  /// ボールの発射力ゲージのスケールをリセットする
  /// </summary>
  public void ResetScale()
  {
    // This resets the root's scale, not the gauge mask, whose height SetScaleFromAddForcePower
    // sets separately.
    bulletShooterRootGameObject.transform.localScale = new Vector3(1f,1f,1f);
  }
  
  /// <summary>
  /// ボールの発射力からゲージのスケールを決める
  /// </summary>
  /// <param name="currentPower">現在のボールの発射力</param>
  /// <param name="minPower">ボールの発射力の最低値</param>
  /// <param name="maxPower">ボールの発射力の最高値</param>
  public void SetScaleFromAddForcePower(float currentPower, float minPower, float maxPower)
  {
    float minScaleY = 0;
    
    float power = 1;
    
    if((maxPower - minPower) != 0)
    {
      // power is the share of room left above the current force. At the maximum it is 0, giving a
      // mask height of 0; at the minimum it is 1, giving gaugeMaxScaleY. For example, 300 in a 250
      // to 350 range gives 0.5. With equal bounds power stays at 1.
      power = (maxPower - currentPower)/(maxPower - minPower);
    }
    
    float settingScaleY = Mathf.Lerp(minScaleY, gaugeMaxScaleY, power);
    
    
    Vector3 scale = bulletShooterGaugeMaskGameObject.transform.localScale;
    
    scale.y = settingScaleY;
    bulletShooterGaugeMaskGameObject.transform.localScale = scale;
  }
}
