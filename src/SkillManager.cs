/*
 * Runs a character skill as a phase machine: ExecuteReserve queues a request, and Update moves it
 * through freezing time, a cut-in, spawning an effect and restoring time. Update uses a chain of
 * separate ifs rather than else-ifs, so one frame can pass through several phases. For example,
 * ReservedExecute goes to StopTime and then to CutIn in the same frame. The shared state is
 * currentPhase, the spawned effect's SkillBase and skillRestCount, which is spent once per effect.
 * Time.timeScale is set to 0 on entry and set back to 1 on every path that returns to Initialized
 * after StopTime.
 */
using UnityEngine;

/// <summary>
/// スキルマネージャ
/// </summary>
public class SkillManager : SingletonMonoBehaviour<SkillManager>
{

    // スキルの種類
    private CharacterData.Id charaId;

	//スキルの状態
	public enum Phase
	{
		/// <summary>
		/// None is the phase before InitializeByCharacter has run; in that phase ExecuteReserve
		/// rejects requests. Update only acts from ReservedExecute through RestartTime.
		/// </summary>
		None = 0,
		Initialized,		//初期化
		ReservedExecute,	//実行準備
		StopTime,			//時間を停止
		CutIn,				//カットイン再生
		EffectOn,			//エフェクト実行
		EffectProc,			//エフェクト実行中
		RestartTime,		//時間再開
        End,
	}

    // 現在の状態
    private Phase currentPhase;

    // スキルゲームオブジェクト
    private GameObject skillGameObject;

    // スキルベースクラス
    private SkillBase skillBase;

    // 実行できるスキル残数
    private int skillRestCount = 2;

    // スキル残数getter,setter
    public int SkillRestCount
    {
        get { return skillRestCount; }
        // Stores any value without clamping. StageElementActionAddSkillRestCount adds through this
        // setter, and only the CutIn check treats values of 0 or less as empty.
        set { skillRestCount = value; }
    }

    // スキルフェーズのgetter
    public Phase CurrentPhase
    {
        // Read-only from outside; only ExecuteReserve, InitializeByCharacter and Update change the
        // phase.
        get { return currentPhase; }
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    protected override void OnAwakeInitialize()
    {
        // Delegates to Init, which is what moves the phase from None to Initialized.
        Init();
    }
    private void Init()
    {
		// The character chosen for the scene decides which effect prefab the EffectOn phase
		// spawns.
		InitializeByCharacter( SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.CharaData.CharaId );
    }

    void Start()
    {
     
    }

    /// <summary>
    /// スキルマネージャ作用
    /// </summary>
    void Update()
    {
        // スキル発動予約
        if ( currentPhase == Phase.ReservedExecute )
		{
            // 発射予定の泡とを取得
            Bullet bullet = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBullet();
            
            // 泡が無ければ初期化
            if (bullet == null)
            {
                // With no bullet to fire, the reservation is dropped before time is frozen, so a
                // later ExecuteReserve is accepted again.
                currentPhase = Phase.Initialized;
                return;
            }

            // No else follows, so the StopTime and CutIn blocks below run in this same frame.
            currentPhase = Phase.StopTime;
            Debug.Log("currentState = State.StopTime");

		}
        
        // 時間停止
        if(currentPhase == Phase.StopTime)
        {
            // タイムスケールを0に
            Time.timeScale = 0.0f;

            // Unity keeps calling Update at timeScale 0 and only scaled time stops, so the CutIn
            // block can still poll the animation flags while the game is frozen.
            currentPhase = Phase.CutIn;
            Debug.Log("currentState = State.CutIn");
        }

        // カットイン
        if ( currentPhase == Phase.CutIn )
		{
            // アニメーション開始フラグがfalseならスキル発動
            if(!GameObject.Find("Canvas").transform.FindChild("CutInRoot").GetComponent<CutInAnimInfo>().IsStartAnimation)
            {
                // 発射予定の泡とを取得
                Bullet bullet = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBullet();

                // The skill count is checked here, not in ExecuteReserve. With a count of 0, a
                // reservation still passes through StopTime and reaches this point, then returns
                // to Initialized with timeScale restored so the game is not left frozen.
                if (bullet == null || skillRestCount <= 0)
                {
                    currentPhase = Phase.Initialized;                    

                    // タイムスケールを1に
                    Time.timeScale = 1.0f;

                    return;
                }

                // 泡を使用中にしてフラグを設定する
                bullet.IsUsingSkill = true;

                // The sound and the activation of CutInRoot repeat on every frame in which
                // IsStartAnimation is still false.
                GameSound.PlaySE(GameSound.SE.SkillExecute);
                GameObject.Find("Canvas").transform.FindChild("CutInRoot").gameObject.SetActive(true);                
            }

            // アニメーション終わり
            if(GameObject.Find("Canvas").transform.FindChild("CutInRoot").GetComponent<CutInAnimInfo>().IsEndAnimation)
            {
                // Runs once per skill, when IsEndAnimation is first seen, before the phase leaves
                // CutIn for EffectOn.
                GameObject.Find("Canvas").transform.FindChild("CutInRoot").GetComponent<CutInAnimInfo>().InitAnimationFlag();
                currentPhase = Phase.EffectOn;
                Debug.Log("currentState = State.Effect");
            }
        }

        // スキルエフェクト発生
        if( currentPhase == Phase.EffectOn )
		{
            // 発射予定の泡とを取得
            Bullet bullet = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBullet();

            // Picks the effect prefab from charaId and spawns it at the bullet's position. For
            // example, Yui loads "Prefabs/SkillEffects/SkillEffectYui".
            switch(charaId)
            {
                case CharacterData.Id.Yuri:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectYuri"), bullet.transform.position, new Quaternion());
                    break;
                case CharacterData.Id.Kanade:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectKanade"), bullet.transform.position, new Quaternion());
                    break;
                case CharacterData.Id.Hinata:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectHinata"), bullet.transform.position, new Quaternion());
                    break;
                case CharacterData.Id.Otonashi:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectOtonashi"), bullet.transform.position, new Quaternion());
                    break;
                case CharacterData.Id.Yui:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectYui"), bullet.transform.position, new Quaternion());
                    break;
                case CharacterData.Id.Naoi:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectNaoi"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Iwasawa:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectIwasawa"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Hisako:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectHisako"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Sekine:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectSekine"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Irie:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectIrie"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Shiina:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectShiina"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Yusa:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectYusa"), bullet.transform.position, new Quaternion());
                    break;
                case CharacterData.Id.Ooyama:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectOoyama"), bullet.transform.position, new Quaternion());
                    break;
                case CharacterData.Id.Noda:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectNoda"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Fujimaki:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectFujimaki"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Takamatsu:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectTakamatsu"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Matsushita:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectMatsushita"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Tk:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectTk"), bullet.transform.position, new Quaternion());
                    break;
                case CharacterData.Id.Takeyama:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectTakeyama"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Akame:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectAkame"), bullet.transform.position,new Quaternion());
                    break;
                case CharacterData.Id.Nyuri:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectNyuri"), bullet.transform.position,new Quaternion());
                    break;
                // Any id without its own case gets SkillEffectDummy.
                default:
                    skillGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SkillEffects/SkillEffectDummy"), bullet.transform.position, new Quaternion());
                    break;
            }

            // デバッグ用
            Debug.LogWarning("スキル" + charaId);

            // skillBase is kept for the EffectProc and RestartTime phases. The count is spent only
            // here, once the effect exists; for example, 2 becomes 1.
            skillBase = skillGameObject.GetComponent<SkillBase>();
            skillRestCount--;
            currentPhase = Phase.EffectProc;
            Debug.Log("currentState = State.EffectProc");
        }

		// スキルエフェクト実行中
		if ( currentPhase == Phase.EffectProc && skillBase.IsEffectEnd == true )
		{
			// Stays in EffectProc for as many frames as it takes until the spawned effect's
			// SkillBase reports IsEffectEnd.
			currentPhase = Phase.RestartTime;
			Debug.Log("currentState = State.RestartTime");
		}

        // 時間再開
        if(currentPhase == Phase.RestartTime)
        {
            // シューティング中の泡とを取得
            Bullet bullet = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBullet();

            // ヌルチェック
            if(bullet == null)
            {
                // A missing bullet is only logged. Time is still restarted and the effect released
                // below, so the cycle still completes.
                Debug.LogError("わりとまずい。発生した時は発生条件を確認すること");
            }
            // フラグを切って、一時停止を解除する。
            else
            {
                // Clears the flag that the CutIn phase set on this bullet.
                bullet.IsUsingSkill = false;
            }

            // 一時停止解除
            Time.timeScale = 1.0f;

            // エフェクトを破棄できるようにする
            skillBase.IsDestroyOk = true;

			// Sets IsDestroyOk on the effect first, then returns to Initialized so ExecuteReserve
			// is accepted again.
			currentPhase = Phase.Initialized;
            Debug.Log("currentState = State.Initialized");
		}
    }


    /// <summary>
    /// init
    /// </summary>
    /// <param name="charId"> キャラクターID </param>
    public void InitializeByCharacter(CharacterData.Id charId)
    {
        // Sets the phase straight to Initialized whatever it was, without touching Time.timeScale
        // or skillRestCount.
        charaId = charId;
        currentPhase = Phase.Initialized;
    }
    /// <summary>
    /// スキル使用予約
    /// </summary>
    public void ExecuteReserve()
    {
        // A request is accepted only from Initialized. Before initialization, or while a skill is
        // running, it is dropped with a warning.
        if (currentPhase == Phase.Initialized)
        {
            currentPhase = Phase.ReservedExecute;
        }
		else
		{
			Debug.LogWarning( "SkillManagerが初期化されていません" );
		}
    }

}
