/*
 * Runs one play session of a shooting stage as a per-frame state machine. Start sets the bullet
 * and skill counts and finds the UI and scene objects. Update then moves STATE from INIT into a
 * loop of PLAY_OPERATE (aiming, with a ghost-bullet path preview) and PLAY_VIEW (a shot in
 * flight), and from there into BONUS and RESULT or into PRE_FAILED and FAILED. Input comes in
 * through OnMouseButtonUp, PauseOrResume and Continue, and other scripts request changes through
 * BonusGameStart and ReserveChangeStateFaildByTimeBomb. Bullet, skill and score values live in the
 * BulletManager, SkillManager and ScoreManager singletons, which this class reads and writes every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SceneGame : SingletonMonoBehaviour<SceneGame>
{
    //--------------
    // static 変数
    //--------------
    private const float goFailedDelayTimeMax = 2.0f; // 判定ラインを完全に越えるまで失敗を受け付けない時間
    /// <summary>
    /// Used in Update as the wait between the last bonus bullet leaving play and the switch to
    /// RESULT; its working copy goResultDelayTime is only counted down, never refilled.
    /// </summary>
    private const float goResultDelayTimeMax = 1.5f; // bonus開始時、伝令用ディレイ

    //--------------
    // private 変数
    //--------------
    private SceneGameController sceneGameController = null;
    private Stage stage = null;
    private StageFrame stageFrame = null;

    //--------------
    // public 変数
    //--------------
    public enum STATE
    {
        NONE = -1,
        INIT = 0,
        PLAY_OPERATE,
        PLAY_VIEW,
        PAUSE,
        DYNAMITE,
        DYNAMITE_EFFECT,
        BONUS,
        RESULT,
        PRE_FAILED,
        FAILED,
    }
    public GameObject gameOverObject = null;
    public GameObject resultFireworksObject = null;

    //--------------
    // private 変数
    //--------------
    private STATE sceneState = STATE.NONE;
    /// <summary>
    /// State to return to when leaving PAUSE; it is NONE while the game is not paused.
    /// </summary>
    private STATE sceneStateBeforePause = STATE.NONE;
    /// <summary>
    /// Starts at 1 second, so the first automatic bonus shot comes about a second after BONUS
    /// begins; later shots are spaced by 0.5 seconds.
    /// </summary>
    private float bonusShootBulletCoolTime = 1.0f;
    /// <summary>
    /// Turn counter, starting at 1 and increased each time a shot finishes in PLAY_VIEW; here it is
    /// only logged.
    /// </summary>
    private int turn = 1;
    /// <summary>
    /// Set when a failure came from a time bomb. GoFailed uses it to pick the continue icons,
    /// Continue uses it to pick the reward, and Continue clears it.
    /// </summary>
    private bool isDeadByTimeBomb = false;
    private float goFailedDelayTime = goFailedDelayTimeMax;
    private float goResultDelayTime = goResultDelayTimeMax;

    /// <summary>
    /// Aiming-preview helpers, found by name in Init and used by the PLAY_OPERATE branch.
    /// </summary>
    private PathCalculator pathCalculator = null;
    private GhostBulletCoordinator ghostBulletCoordinator = null;
    /// <summary>
    /// Last bullet returned by ShootBullet; a refused shot returns this same object, so the stored
    /// reference is kept.
    /// </summary>
    private GameObject shotBulletGameObject = null;

    //-------------
    // gop
    //-------------
    private int bonusBulletIndex = 0;
    /// <summary>
    /// Lets the RESULT branch save and show the result screen only once.
    /// </summary>
    private bool resultInitFinished = false;
    /// <summary>
    /// Set by ReserveChangeStateFaildByTimeBomb and consumed at the top of the next Update, before
    /// the state switch runs.
    /// </summary>
    private bool reserveFailedByTimeBomb = false;

    /// <summary>
    /// Read by ShootBullet to choose between a flame bullet and a normal one; other code sets it
    /// through UseFlameBullet.
    /// </summary>
    private bool useFlameBullet = false;


    //-----------
    // Text類
    //-----------
    private Text bulletRestCountText = null;
    private Text skillRestCountText = null;


    //------------
    // bonus_obj
    //------------
    public GameObject bonusBlankPrefab = null;
    public GameObject bonusGoldPrefab = null;
    public GameObject bonusSilverPrefab = null;
    public GameObject bonusBronzePrefab = null;
    /// <summary>
    /// Bonus targets made by CreateBonusObj; the list is created on first use.
    /// </summary>
    private List<GameObject> bonusGameObjList = null;

    //-------
    // light
    //-------
    public GameObject bulletCheckerGameObject = null;

    //------------------
    // データ更新用
    //------------------
    private bool isGetBroTrophy = false;
    private bool isGetSilTrophy = false;
    private bool isGetGolTrophy = false;

    /// <summary>
    /// Dirty flag for the two usage counters below; UpdateUseItemLocalData writes only while it is
    /// set.
    /// </summary>
    private bool isUpdateUseItemLocalData = false;
    private int useFlameBulletCount = 0;
    private int useDynamiteCount = 0;
    /// <summary>
    /// User save data loaded once in Init; the usage counters are written into its data table and
    /// saved back.
    /// </summary>
    private LoadResult userItemLoadResult;

    #region
    public STATE SceneState
    {
        get { return sceneState; }
        set { sceneState = value; }
    }
    public bool UseFlameBullet
    {
        get { return useFlameBullet; }
        set { useFlameBullet = value; }
    }
    public bool IsGetBroTrophy
    {
        get { return isGetBroTrophy; }
        set { isGetBroTrophy = value; }
    }
    public bool IsGetSilTrophy
    {
        get { return isGetSilTrophy; }
        set { isGetSilTrophy = value; }
    }
    public bool IsGetGolTrophy
    {
        get { return isGetGolTrophy; }
        set { isGetGolTrophy = value; }
    }
    public bool IsUpdateUseItemLocalData
    {
        get { return isUpdateUseItemLocalData; }
        set { isUpdateUseItemLocalData = value; }
    }
    public int UseFlameBulletCount
    {
        get { return useFlameBulletCount; }
        set { useFlameBulletCount = value; }
    }
    public int UseDynamiteCount
    {
        get { return useDynamiteCount; }
        set { useDynamiteCount = value; }
    }
    #endregion

    protected override void OnAwakeInitialize()
    {
        // 各シーン固有の初期化処理はこっちで
        this.Init();
    }

    /// <summary>
    /// Called from the awake hook. It loads the user save data, fixes the frame rate at 30, and
    /// finds the PathCalculator and GhostBulletCoordinator objects that the aiming preview in
    /// Update depends on.
    /// </summary>
    private void Init()
    {
        Debug.Log("SceneGame.Init()");
        
        this.userItemLoadResult = SaveData.LoadFile(SaveData.Type.User);

        // ターゲットフレームレートが必要なら柔軟に変更する
        Application.targetFrameRate = 30;

        // リファレンスセットアップ
        GameObject pathCalcObj = UnityUtil.GameObjectFindSafe("PathCalculator");
        this.pathCalculator = UnityUtil.GetSafeComponent<PathCalculator>(pathCalcObj);
        GameObject ghostBulletCoordinatorObj = UnityUtil.GameObjectFindSafe("GhostBulletCoordinator");
        this.ghostBulletCoordinator = UnityUtil.GetSafeComponent<GhostBulletCoordinator>(ghostBulletCoordinatorObj);
    }


    /// <summary>
    /// Builds the starting bullet count in steps: the stage's base count (or the scene's dummy data
    /// when there is no StageInfo), plus the character's life, raised to at least 1, plus 3 with
    /// the bullet-plus item. Example: base 5 and life -7 give -2, which is clamped to 1, then
    /// becomes 4 with the item. Start then finds the texts and scene objects and enters INIT, which
    /// Update turns into PLAY_OPERATE on its first pass.
    /// </summary>
    void Start()
    {
        Debug.Log("SceneGame.Start()");

        // bulletRestCount初期化
        int stageNumber = SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.StageNumber;
        StageInfo stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);
        if (stageInfo != null)
        {
            SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount = stageInfo.baseBulletCount;
        }
        else // デバッグ用
        {
            StageLocalDBDummyData stageLocalDBDummyData = GameObject.Find("StageLocalDBDummyData").GetComponent<StageLocalDBDummyData>();
            SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount = stageLocalDBDummyData.bulletRestCount;
        }
        SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount += SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.CharaData.life;
        if (SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount <= 0)
        {
            SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount = 1;
        }
        bulletRestCountText = GameObject.Find("Canvas/InfoRoot/BulletRestCountText").GetComponent<Text>();
        if(this.IsUsedBulletPlusItem())
        {
            SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount += 3;
        }
        this.UpdateBulletRestCountText();


        // skillRestCount初期化
        if(this.IsUsedSkillPlusItem())
        {
            // The skill-plus item adds one use on top of whatever SkillManager already holds.
            SingletonMonoBehaviour<SkillManager>.Instance.SkillRestCount += 1;
        }
        skillRestCountText = GameObject.Find("Canvas/InfoRoot/SkillRestCountText").GetComponent<Text>();
        this.UpdateSkillRestCountText();


        // scoreはscoreManagerから取得して書き出します
        SingletonMonoBehaviour<ScoreManager>.Instance.UpdateScoreText();




        sceneGameController = GameObject.Find("SceneGameController").GetComponent<SceneGameController>();
        stage = GameObject.Find("Stage").GetComponent<Stage>();
        stageFrame = GameObject.Find("StageFrame").GetComponent<StageFrame>();

        sceneState = STATE.INIT;
    }

    // Update is called once per frame
    void Update()
    {
        // Space toggles pause from any state; PauseOrResume decides when a pause is refused.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PauseOrResume();
        }

        // The counters are redrawn every frame, so code that changes them elsewhere needs no extra
        // UI call.
        this.UpdateBulletRestCountText();
        this.UpdateSkillRestCountText();

        // A reserved time-bomb failure replaces whatever state is current, and the PRE_FAILED
        // branch below handles it in this same frame.
        if (reserveFailedByTimeBomb)
        {
            isDeadByTimeBomb = true;
            this.GoPreFailed();
            reserveFailedByTimeBomb = false;
        }

        switch (sceneState)
        {
            case STATE.NONE:
                break;
            case STATE.INIT:
                // First pass after Start: aiming begins and the ghost bullets are shown.
                sceneState = STATE.PLAY_OPERATE;
                ghostBulletCoordinator.SetEnableFlagToList(true);
                break;
            case STATE.PLAY_OPERATE:
                if (!this.CheckIsShooting())
                {
                    // pause解除時のことを考えてここでtimeScaleを調整する
                    if (Time.timeScale != 1.0f)
                        Time.timeScale = 1.0f;
                    
                    // Item usage is saved only between shots or at result, and only when a flame
                    // bullet or dynamite was used since the last save.
                    this.UpdateUseItemLocalData();

                    // 毎度分のゴーストを手繰る
                    List<GameObject> ghostBulletList = ghostBulletCoordinator.GhostBulletList;
                    // Each ghost marks one point on the predicted path. The calculator is loaded
                    // with the controller's current start position, launch force and bullet
                    // gravity, and the ghost is placed at the position for its own TimeLine value.
                    foreach (GameObject ghostBullet in ghostBulletList)
                    {
                        pathCalculator.GravityScale = this.CalcGhostBulletGravityScale();
                        pathCalculator.StartPos = sceneGameController.GetShotBulletStartPos();
                        pathCalculator.AddForceVector = sceneGameController.GetAddForceVector();
                        ghostBullet.transform.position = pathCalculator.CalculatePosition(UnityUtil.GetSafeComponent<GhostBullet>(ghostBullet).TimeLine);
                    }
                }
                else
                {
                    // A bullet is now in flight: hide the preview, stop the beat, and reset
                    // ScoreManager's per-turn chain so the score chain counts only this shot.
                    sceneState = STATE.PLAY_VIEW;
                    ghostBulletCoordinator.SetEnableFlagToList(false);
                    this.StopBeat();
                    SingletonMonoBehaviour<ScoreManager>.Instance.ResetTurn();
                }
                break;

            case STATE.PLAY_VIEW:
                if (!this.CheckIsShooting())
                {
                    // The shot has ended: advance the turn and let stage elements react before the
                    // next state is chosen.
                    turn++;
                    Debug.Log("ターン経過 " + turn);
                    SingletonMonoBehaviour<StageElementManager>.Instance.ElapsedTurn();
                    
                    // ビートを遅くするかどうか
                    this.CheckBeatStart();

                    ghostBulletCoordinator.SetEnableFlagToList(true);

                    // Running out of bullets once the shot has finished means failure; otherwise
                    // the player aims again.
                    if(SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount <= 0)
                    {
                        this.GoPreFailed();
                    }
                    else
                    {
                        sceneState = STATE.PLAY_OPERATE;
                    }
                }
                break;

            case STATE.DYNAMITE:
                break;
            case STATE.DYNAMITE_EFFECT:
                break;
            case STATE.BONUS:
                // Fires one bonus bullet whenever bullets remain and the cooldown has run out,
                // then waits 0.5 seconds. The cooldown keeps counting below zero while no shot is
                // possible.
                if (SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount > 0 && bonusShootBulletCoolTime <= 0.0f)
                {
                    this.ShootBulletOnBonus();
                    bonusShootBulletCoolTime = 0.5f;
                }

                bonusShootBulletCoolTime -= Time.deltaTime;

                // リザルト遷移条件は弾がなくなって最後の弾がいなくなったあと
                if(SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount <= 0 && !this.CheckIsShooting())
                {
                    // Once that holds, wait 1.5 seconds of frame time before moving to RESULT.
                    goResultDelayTime -= Time.deltaTime;
                    if(goResultDelayTime <= 0.0f){
                        sceneState = STATE.RESULT;
                    }
                }
                break;
            case STATE.RESULT:
                // Runs once: it flushes item usage to the save data, then shows the result UI.
                if (!resultInitFinished)
                {
                    this.UpdateUseItemLocalData();
                    GameObject.Find("Canvas").transform.FindChild("ResultRoot").gameObject.SetActive(true);
                    resultInitFinished = true;
                }
                break;
            case STATE.PRE_FAILED:
                // On capsule stages the failure waits goFailedDelayTimeMax (2 seconds) before
                // GoFailed; other stages fail at once. GoFailed leaves PRE_FAILED, so it runs once
                // per failure.
                if (stage.IsCapsuleStage())
                {
                    goFailedDelayTime -= Time.deltaTime;
                    if(goFailedDelayTime < 0.0f)
                    {
                        this.GoFailed();
                    }
                }
                else
                {
                    this.GoFailed();
                }
                break;
            case STATE.FAILED:
                break;
            case STATE.PAUSE:
                break;
        }
    }

    /// <summary>
    /// Releasing the pointer is the only play input. With no bullet in flight and at least one
    /// bullet left, it fires. With a bullet in flight, it triggers the reserved skill. With nothing
    /// in flight and no bullets left, it does nothing.
    /// </summary>
    public void OnMouseButtonUp()
    {
        // 弾が発射できる状態なら弾を発射
        if (!this.CheckIsShooting() && SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount > 0)
        {
            shotBulletGameObject = this.ShootBullet();
        }
        // すでに弾は発射されていればスキルを発動(入力確定)
        else if(this.CheckIsShooting())
        {
            this.CallSkill();
        }
    }

    private float CalcGhostBulletGravityScale()
    {
        return sceneGameController.GetBulletPrefabGravityScale();
    }

    /// <summary>
    /// Runs SkillManager's reserved skill only while a bullet is in flight.
    /// </summary>
    public void CallSkill()
    {
        if (this.CheckIsShooting())
        {
            Debug.Log("CallSkill()");
            SingletonMonoBehaviour<SkillManager>.Instance.ExecuteReserve();
        }
    }

    /// <summary>
    /// Fires only in PLAY_OPERATE. It takes one bullet, consumes a flame bullet item and counts its
    /// use when flame mode is on, plays the matching sound, shakes the camera, and lets the
    /// controller create the bullet. In any other state nothing is spent and the previously stored
    /// bullet is returned.
    /// </summary>
    private GameObject ShootBullet()
    {
        if (sceneState == STATE.PLAY_OPERATE)
        {
            // 弾数を減らす
            SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount--;

            // 火炎玉なら消費して使用した個数分貯めておく
            if(useFlameBullet)
            {
                InfoManager.Instance.UserInfo.itemFlameBulletCount--;
                this.UseFlameBulletCount++;
                // Marks the counters for writing by the next UpdateUseItemLocalData.
                this.IsUpdateUseItemLocalData = true;


                GameSound.PlaySE(GameSound.SE.FlameBulletShot);
            }
            else
            {
                GameSound.PlaySE(GameSound.SE.BulletShot);
            }

            iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("x", 0.02f, "y", 0.02f, "time", 0.05f));
            return sceneGameController.ShootBullet(useFlameBullet);
        }
        else
        {
            return shotBulletGameObject;
        }
    }

    /// <summary>
    /// Bonus version of a shot: no flame bullets and no item use, a stronger camera shake, and an
    /// index passed to the controller that grows with each shot.
    /// </summary>
    private void ShootBulletOnBonus()
    {
        if (sceneState == STATE.BONUS)
        {
            SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount--;

            GameSound.PlaySE(GameSound.SE.BulletShot);
            iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("x", 0.051f, "y", 0.051f, "time", 0.1f));
            sceneGameController.ShootBulletOnBonus(bonusBulletIndex);
            bonusBulletIndex++;
        }
    }

    public bool CheckIsShooting()
    {
        return SingletonMonoBehaviour<BulletManager>.Instance.IsShooting();
    }

    public void UpdateBulletRestCountText()
    {
        bulletRestCountText.text = SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount.ToString();
    }

    public void UpdateSkillRestCountText()
    {
        skillRestCountText.text = SingletonMonoBehaviour<SkillManager>.Instance.SkillRestCount.ToString();
    }

    /// <summary>
    /// Enters the bonus phase once; the guard ignores later calls and calls made after failure. It
    /// stops the beat, hides the aim preview, switches the music and background, turns off two
    /// scene objects and lays out the bonus targets. Update's BONUS branch then fires the remaining
    /// bullets.
    /// </summary>
    public void BonusGameStart()
    {
        if (sceneState != STATE.BONUS && sceneState != STATE.FAILED)
        {
            sceneState = STATE.BONUS;
            SingletonMonoBehaviour<StageElementManager>.Instance.BonusStart();
            this.StopBeat();
            ghostBulletCoordinator.SetEnableFlagToList(false);

            // bgm
            GameSound.PlayBGM(GameSound.BGM.Fever);

            // とりあえず花火を上げる
            if (resultFireworksObject != null)
            {
                resultFireworksObject.SetActive(true);
            }

            // 邪魔なので消す
            GameObject.Find("DestroyLineLaser").SetActive(false);
            GameObject.Find("BulletSaver").SetActive(false);

            // 演出入れる隙間
            UnityEngine.Object.Instantiate(Resources.Load("Prefabs/HighTensionEffect"));
            GameObject.Find("StageBackground").GetComponent<StageBackground>().ChangeToHighTensionSprite();

            this.CreateBonusObj();
        }
    }

    /// <summary>
    /// 抽選画面用オブジェクト生成
    /// </summary>
    protected void CreateBonusObj()
    {
        // One list is reused and cleared before seven new targets are created.
        if(bonusGameObjList == null)
        {
            bonusGameObjList = new List<GameObject>();
        }
        bonusGameObjList.Clear();

        // 一定個数は必要なのでひとまずハードコード
        List<int> patternArray;
        // The trophy-plus item replaces the blanks with trophies: 3 gold, 2 silver and 2 bronze,
        // instead of 4 blank, 1 gold, 1 silver and 1 bronze.
        if(this.IsUsedTrophyPlusItem())
        {
            patternArray = new List<int>{ 1, 1 , 1, 2, 2, 3, 3};
        }
        else
        {
            patternArray = new List<int> { 0, 0, 1, 0, 2, 3, 0 };
        }


        // シャッフル
        Shuffle(patternArray);

        // リスト化
        for (int index = 0; index < 7; index++)
        {
            // Layout: indices 0 to 3 form a row at y -4.6 with x at -3.75, -1.25, 1.25 and 3.75;
            // indices 4 to 6 form a row at y -3.3 with x at -2.6, 0 and 2.6. The loop count of 7
            // matches the size of both pattern lists.
            Vector3 pos = Vector3.zero;
            if (index <= 3)
            {
                pos.x = (2.5f * index) - 3.75f;
                pos.y = -4.6f;
            }
            else
            {
                pos.x = (2.6f * (index - 4)) - 2.6f; 
                pos.y = -3.3f;
            }

            int pattern = patternArray[index];
            GameObject prefab = null;
            // 0 = 空
            if (pattern == 0)
            {
                prefab = bonusBlankPrefab;
            }
            // 1 = 金トロフィー
            else if (pattern == 1)
            {
                 prefab = bonusGoldPrefab;
            }
            // 2 = 銀トロフィー
            else if (pattern == 2)
            {
                prefab = bonusSilverPrefab;
            }
            // 3 = 銅トロフィー
            else if (pattern == 3)
            {
                prefab = bonusBronzePrefab;
            }

            GameObject bonusGameObj = UnityEngine.Object.Instantiate(prefab);
            bonusGameObj.transform.position = pos;
            bonusGameObjList.Add(bonusGameObj);
        }
    }

    //シャッフル処理
    private void Shuffle(List<int> array)
    {
        //ランダムオブジェクトの生成
        System.Random random = new System.Random();

        //要素数取得
        int count = array.Count;

        //要素数分回す
        for (int i = 0; i < count; i++)
        { 
            //i～count-1の間の乱数を生成
            int targetIndex = i + (int)(random.NextDouble() * (count - i));

            //交換処理
            int tmp = array[targetIndex];
            // Fisher-Yates step. targetIndex is i plus floor(NextDouble() * (count - i)), and
            // because NextDouble is below 1 it stays within i..count-1; swapping that entry into
            // slot i settles the slot. For 7 items, i = 0 picks from 0..6 and i = 6 can only pick
            // 6.
            array[targetIndex] = array[i];
            array[i] = tmp;
        }
    }

    /// <summary>
    /// This helper and the two below return the matching item flag from the shared
    /// SceneStrideDataManager data.
    /// </summary>
    private bool IsUsedBulletPlusItem()
    {
        bool isUsedBulletPlus = false;
        if (SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.UseBulletPlus)
        {
            isUsedBulletPlus = true;
        }
        return isUsedBulletPlus;

    }

    private bool IsUsedSkillPlusItem()
    {
        bool isUsedSkillPlus = false;
        if(SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.UseSkillPlus)
        {
            isUsedSkillPlus = true;
        }
        return isUsedSkillPlus;

    }

    private bool IsUsedTrophyPlusItem()
    {
        bool isUsedTrophyPlus = false;
        if (SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.UseTrophyPlus)
        {
            isUsedTrophyPlus = true;
        }
        return isUsedTrophyPlus;

    }




    /// <summary>
    /// Only sets the state; Update's PRE_FAILED branch decides when GoFailed runs.
    /// </summary>
    public void GoPreFailed()
    {
        sceneState = STATE.PRE_FAILED;
    }

    /// <summary>
    /// Stops play and shows the failure panel, choosing the continue icons by cause. A time bomb
    /// with no bullets left gives "double", a time bomb otherwise gives "bomb", and any other
    /// failure gives "bullet". For a time bomb with bullets left, the gem icon path becomes
    /// ResourcePath.ContinueIcons() + "gem_continue_bomb".
    /// </summary>
    public void GoFailed()
    {
        // 状態変化
        sceneState = STATE.FAILED;
        this.StopBeat();


        // UI関連
        GameObject.Find("Canvas").transform.FindChild("FailedRoot").gameObject.SetActive(true);
        string continueType = string.Empty;

        // タイムボムなら少し文言を変える
        if (isDeadByTimeBomb)
        {
            if(SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount == 0)
            {
                continueType = "double";
            }
            else
            {
                continueType = "bomb";
            }
        }
        else
        {
            continueType = "bullet";
        }


        // コンティニュー画像のセットアップ
        string gemImagePath = ResourcePath.ContinueIcons() + "gem_continue_" + continueType;
        string adImagePath = ResourcePath.ContinueIcons() + "ad_continue_" + continueType;


        UnityUtil.ChangeUiImageSourceImage(GameObject.Find("Canvas").transform.FindChild("FailedRoot").FindChild("ContinueButtonIconImage").gameObject, gemImagePath);
        UnityUtil.ChangeUiImageSourceImage(GameObject.Find("Canvas").transform.FindChild("FailedRoot").FindChild("WatchAdMovieButtonIconImage").gameObject, adImagePath);
    }

    /// <summary>
    /// Only records the request; the next Update turns it into PRE_FAILED and sets
    /// isDeadByTimeBomb.
    /// </summary>
    public void ReserveChangeStateFaildByTimeBomb()
    {
        reserveFailedByTimeBomb = true;
    }

    public void ChangeScene(string s)
    {
        Application.LoadLevel(s);
    }

    // 壁について判定を行う 当たっていればtrueを返す
    private bool CheckWall(Vector2 pos)
    {
        // Reports a hit when the bullet centre is past a side wall (|x| greater than 4.68 minus
        // the bullet radius) or below y -7.5. Example: with a radius of 0.18 the side limit is
        // 4.5, so x = -4.6 counts as a hit.
        bool retFlag = false;

        float realBulletRadius = sceneGameController.GetBulletPrefabRealRadius();
        if (Mathf.Abs(pos.x) > (4.68f - realBulletRadius))
        {
            retFlag = true;
        }
        if(pos.y < -7.5f)
        {
            retFlag = true;
        }

        return retFlag;
    }

    /// <summary>
    /// Toggles pause. Resuming restores the saved state and sets timeScale back to 1. Pausing is
    /// allowed only while SkillManager is in its Initialized phase; it saves the current state,
    /// freezes time with timeScale 0 and shows the pause menu.
    /// </summary>
    public void PauseOrResume()
    {
        switch (sceneState)
        {
            case STATE.PAUSE:
                sceneState = sceneStateBeforePause;
                sceneStateBeforePause = STATE.NONE;
                
                // 必要そうならTimeScaleを戻す
                Time.timeScale = 1.0f;

                GameObject.Find("Canvas").transform.FindChild("PauseMenuRoot").gameObject.SetActive(false);
                break;
            default:
                if (SingletonMonoBehaviour<SkillManager>.Instance.CurrentPhase == SkillManager.Phase.Initialized)
                {
                    sceneStateBeforePause = sceneState;

                    sceneState = STATE.PAUSE;

                    // 必要そうならTimeScaleを弄る
                    Time.timeScale = 0.0f;

                    GameObject.Find("Canvas").transform.FindChild("PauseMenuRoot").gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// The reward depends on isAd: 1 for an ad, 3 otherwise. After a time-bomb failure, bullets are
    /// added only when none remain, and the bomb always gains turns. After any other failure only
    /// bullets are added. Either way the panel is hidden and play resumes in PLAY_OPERATE.
    /// </summary>
    public void Continue(bool isAd = false)
    {
        if (isDeadByTimeBomb)
        {
            // 弾数がゼロで失敗したとき
            if(SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount == 0)
            {
                SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount += isAd ? 1 : 3;
            }

            stage.AddTimeBombRemaingTurn(isAd ? 1 : 3);
        }
        else
        {
            SingletonMonoBehaviour<BulletManager>.Instance.BulletRestCount += isAd ? 1 : 3;
        }
        // Refills the capsule-stage delay so the next failure waits the full 2 seconds again.
        this.goFailedDelayTime = goFailedDelayTimeMax;
        GameObject.Find("Canvas").transform.FindChild("FailedRoot").gameObject.SetActive(false);
        isDeadByTimeBomb = false;
        sceneState = STATE.PLAY_OPERATE;

        // デバッグ用にポップアップ出しておく(availabelかどうかを調べて再設定してもいいかもしれない)
        SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("コンティニューしました。", PopupWindowRoot.Type.Ok);
    }

    /// <summary>
    /// When the stage needs a beat, the slow one is always started; otherwise the beat stops.
    /// </summary>
    private void CheckBeatStart()
    {
        // ビートを遅くするかどうか
        if (stage.NecessaryStartBeat())
        {
            this.StartBeat(true);
        }
        else
        {
            this.StopBeat();
        }
    }

    public void StartBeat(bool isSlow = true)
    {
        // ビートを遅くするかどうか
        if(isSlow)
        {
            stageFrame.StartBeatSlow();
        }
        else
        {
            stageFrame.StartBeatQuick();
        }
    }

    /// <summary>
    /// Besides stopping the frame's beat, this also sets timeScale back to 1.
    /// </summary>
    public void StopBeat()
    {
        stageFrame.StopBeat();
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// A null target is ignored; otherwise the checker is shown and told to follow the target.
    /// </summary>
    public void EnableBulletChecker(GameObject targetObj)
    {
        if(targetObj == null)
        {
            return;
        }

        bulletCheckerGameObject.SetActive(true);
        bulletCheckerGameObject.GetComponent<BulletChecker>().SetChaseTarget(targetObj);

    }

    public void DisableBulletChecker()
    {
        bulletCheckerGameObject.SetActive(false);
        bulletCheckerGameObject.GetComponent<BulletChecker>().SetChaseTarget(null);
    }

    /// <summary>
    /// Writes the running flame bullet and dynamite totals under their two keys in the loaded data
    /// and saves it. The flag is cleared even when the load had failed, so nothing is written until
    /// another item use sets it again; the totals written then still include the earlier uses.
    /// </summary>
    private void UpdateUseItemLocalData()
    {
        if (this.isUpdateUseItemLocalData)
        {
            if (this.userItemLoadResult.type == LoadResult.Type.Succeeded)
            {
                this.userItemLoadResult.data["UserUseItemCountFlameBullet"] = UseFlameBulletCount;
                this.userItemLoadResult.data["UserUseItemCountDynamite"] = UseDynamiteCount;

                SaveData.Save(this.userItemLoadResult);
            }

            this.isUpdateUseItemLocalData = false;
        }
    }
}
