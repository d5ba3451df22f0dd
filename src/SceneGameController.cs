/*
 * Turns mouse or touch input into game actions according to SceneGame's state. In the two play
 * states a press becomes a direction drag, a power drag or a short tap, forwarded to
 * BulletShooterController or SceneGame. In the dynamite state a press drags dynamiteRoot inside a
 * clamped area. The public methods fire bullets, including random bonus angles, and read launch
 * data such as force, start position, gravity scale and radius.
 */
using UnityEngine;
using System;

public class SceneGameController : MonoBehaviourBase {

	public GameObject gameControllerButtonGameObject;
	private GameControllerButton gameControllerButton;

    public GameObject sceneGameGameObject;
    SceneGame sceneGame;

    public GameObject bulletShooterControllerGameObject;
    private BulletShooterController bulletShooterController;

    private enum OPERATE_MODE
    {
        NONE = -1,
        DIR,
        POWER,
    }
    private OPERATE_MODE operateMode = OPERATE_MODE.NONE;

    private float tapTimer = 0.0f;
    private bool tapTimerEnable = false;

    private Vector2 startTapPosition;
    private Vector2 oldTapPosition;
    private Vector2 currentTapPosition;

    public GameObject dynamiteRoot;
    private bool isTraceTouchPosDynamiteRoot = false;

	// Use this for initialization
	void Start () {
		gameControllerButton = gameControllerButtonGameObject.GetComponent<GameControllerButton> ();

        sceneGame = UnityUtil.GetSafeComponent<SceneGame>(sceneGameGameObject);

        bulletShooterController = UnityUtil.GetSafeComponent<BulletShooterController>(bulletShooterControllerGameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (sceneGame.SceneState == SceneGame.STATE.PLAY_OPERATE || sceneGame.SceneState == SceneGame.STATE.PLAY_VIEW) {
            UpdateForStatePlay();
        }
        if (sceneGame.SceneState == SceneGame.STATE.DYNAMITE)
        {
            UpdateForStateDynamite();
        }
        else if (sceneGame.SceneState == SceneGame.STATE.RESULT) {}

        // Any state other than the two play states clears the gesture, so a press begun earlier
        // can neither count as a tap later nor keep its drag mode.
        if (sceneGame.SceneState != SceneGame.STATE.PLAY_OPERATE && sceneGame.SceneState != SceneGame.STATE.PLAY_VIEW)
        {
            operateMode = OPERATE_MODE.NONE;
            tapTimerEnable = false;
            tapTimer = 0.0f;
        }
    }

    private void UpdateForStatePlay()
    {
        // The timer runs only between a press and its release, measuring how long the press has
        // lasted.
        if (tapTimerEnable)
        {
            tapTimer += Time.deltaTime;
        }

        if (Input.GetMouseButtonDown(0) && gameControllerButton.AllowControll)
        {
            Debug.Log("押した瞬間");
            tapTimerEnable = true;
                
            startTapPosition = Input.mousePosition;
            oldTapPosition = startTapPosition;

            bulletShooterController.OnMouseButtonDown();

            operateMode = OPERATE_MODE.NONE;
        }

        if (Input.GetMouseButton(0) && gameControllerButton.AllowControll)
        {
            currentTapPosition = Input.mousePosition;

            Vector2 distance = currentTapPosition - startTapPosition;

            // Offsets are in screen pixels from the press point. Horizontal is tested first, and
            // the first mode chosen sticks until the next press; for example, a drag of (12, 30)
            // becomes DIR.
            if (Mathf.Abs(distance.x) > 10.0f)
            {
                if (operateMode == OPERATE_MODE.NONE)
                {
                    operateMode = OPERATE_MODE.DIR;
                }
            }
            else if (Mathf.Abs(distance.y) > 10.0f)
            {
                if (operateMode == OPERATE_MODE.NONE)
                {
                    operateMode = OPERATE_MODE.POWER;
                }
            }

            if (operateMode == OPERATE_MODE.NONE)
            {
            }
            else if (operateMode == OPERATE_MODE.DIR)
            {
                // Direction uses the movement since the last frame, while power uses the total
                // offset from the press point.
                bulletShooterController.OperateDir(currentTapPosition, oldTapPosition);
            }
            else if (operateMode == OPERATE_MODE.POWER)
            {
                bulletShooterController.OperatePower(currentTapPosition, startTapPosition);
            }
            
            oldTapPosition = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0) && gameControllerButton.AllowControll)
        {
            Debug.Log("離した瞬間");

            // タップしてから0.2秒未満かつNONEならゲーム操作
			if (tapTimer < 0.2f 
				&& tapTimerEnable 
				&& operateMode == OPERATE_MODE.NONE
				&& !SingletonMonoBehaviour<ButtonManager>.Instance.PushedButtonCurrentFrame)
            {
                // Also requires that the press began in a play state (tapTimerEnable) and that no
                // UI button was pushed this frame, so a button tap does not also act on the game.
                sceneGame.OnMouseButtonUp();
            }
            
            tapTimerEnable = false;
            tapTimer = 0.0f;
        }
    }

    private void UpdateForStateDynamite()
    {
        // マウスによるクリック
        if (Input.GetMouseButtonDown(0) 
            && !SingletonMonoBehaviour<ButtonManager>.Instance.PointerDownCurrentFrame 
            && gameControllerButton.AllowControll)
        {
            // A press that a UI pointer-down already took this frame does not start dragging.
            isTraceTouchPosDynamiteRoot = true;
        }
        if (Input.GetMouseButtonUp(0) && gameControllerButton.AllowControll)
        {
            isTraceTouchPosDynamiteRoot = false;
        }

        if (isTraceTouchPosDynamiteRoot)
        {
            // The screen point is mapped to world space, set to z = 0 and clamped to x in [-4.6,
            // 4.6] and y in [-5.4, 6.9]; for example, world (5.2, 7.5) becomes (4.6, 6.9).
            Vector3 tapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            tapPos.z = 0.0f;

            if (tapPos.x > 4.6f)
            {
                tapPos.x = 4.6f;
            }
            if (tapPos.x < -4.6f)
            {
                tapPos.x = -4.6f;
            }
            if (tapPos.y > 6.9f)
            {
                tapPos.y = 6.9f;
            }
            if (tapPos.y < -5.4f)
            {
                tapPos.y = -5.4f;
            }

            dynamiteRoot.transform.position = tapPos;
        }
    }

    public GameObject ShootBullet(bool isFlame)
    {
        return bulletShooterController.ShootBullet(isFlame);
    }


    public void ShootBulletOnBonus(int bonusBulletIndex)
    {
        float[] dirs = {355, 350, 345, 340, 335, 330, 325, 320, 315, 300, 285};
        float[] dirs2 = {0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 60, 75};

        // Even indexes pick from the first table (355 down to 285) and odd ones from the second (0
        // up to 75); the integer Random.Range excludes its upper bound, so every entry of the
        // chosen table can be drawn.
        float[] usedDirs = (bonusBulletIndex % 2 == 0) ? dirs : dirs2;
        
        float dir = usedDirs[UnityEngine.Random.Range(0, usedDirs.Length)];

        bulletShooterController.ShootBullet(dir, false);
    }

    public Vector2 GetAddForceVector()
    {
        return bulletShooterController.AddForceVector;
    }

    public Vector2 GetShotBulletStartPos()
    {
        // The launch point is the world position of the BulletShooterTurret child of the shooter
        // root.
        return bulletShooterController.bulletShooterRootGameObject.transform.FindChild("BulletShooterTurret").transform.position;
    }

    public float GetBulletPrefabGravityScale()
    {
        return SingletonMonoBehaviour<BulletManager>.Instance.bulletPrefab.GetComponent<Rigidbody2D>().gravityScale;
    }

    public float GetBulletPrefabRealRadius()
    {
        // The collider radius is scaled by the prefab's x scale only; for example, radius 0.5 at
        // scale 0.4 gives 0.2.
        return SingletonMonoBehaviour<BulletManager>.Instance.bulletPrefab.GetComponent<CircleCollider2D>().radius
            * SingletonMonoBehaviour<BulletManager>.Instance.bulletPrefab.transform.localScale.x;
    }
}
