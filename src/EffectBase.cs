/*
 * Times an effect's lifetime. A countdown is reset from leftTimeMax on Start and on each enable,
 * and reduced every frame by scaled or unscaled delta time. At zero it either destroys the
 * GameObject or deactivates it, so a deactivated effect restarts its full time when enabled again.
 */
using UnityEngine;

public class EffectBase : MonoBehaviourBase 
{
	// 残り時間 0になったら指定のプロシージャを開始
	private float leftTime;
	public float leftTimeMax = 1f;

	// 残り時間0になった時の動作  破壊 か SetActiveをfalseか
	public enum OnLostLeftTimeProc
	{
		DestoryGameObject,			// ゲームオブジェクト破壊
		DeactivateGameObject,		// 自身のGameObjectをActiveをfalseに
	}
	public OnLostLeftTimeProc onLostLeftTimeProc = OnLostLeftTimeProc.DestoryGameObject;


	// Fxとmovieはゲーム中はTime.unscaledDeltaTimeで制御しないと、FreezeFrameが入った時に止まらない
	public bool isUnscaledDeltaTime = false;

	// Use this for initialization
	void Awake () 
	{

	}

	void Start () 
	{
		ResetLeftTime();
	}
	
	void OnEnable () 
	{
		ResetLeftTime();
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateLeftTime();
		CheckLeftTime();
	}


	void UpdateLeftTime()
	{
		if(isUnscaledDeltaTime)
		{
			this.leftTime -= Time.unscaledDeltaTime;
		}
		else
		{
			this.leftTime -= Time.deltaTime;
		}
	}


	public void ResetLeftTime()
	{
		this.leftTime = this.leftTimeMax;
	}

	void CheckLeftTime()
	{
		if(this.leftTime <= 0f)
		{
			if(onLostLeftTimeProc == OnLostLeftTimeProc.DestoryGameObject)
			{
				GameObject.Destroy(this.gameObject);
			}
			else if(onLostLeftTimeProc == OnLostLeftTimeProc.DeactivateGameObject)
			{
				this.gameObject.SetActive(false);
			}

		}
	}

	public void ChangeSpriteRendererAlpha(SpriteRenderer spriteRenderer)
	{
		if(spriteRenderer != null)
		{
			Color col = spriteRenderer.color;
			// Alpha follows the remaining seconds clamped to 0..1, so it stays opaque until the
			// last second; with 0.25 s left the sprite is at 0.25.
			col.a = 1f * this.leftTime;

			if(col.a > 1f){ col.a = 1f; }
			if(col.a < 0.0f){ col.a = 0f; }
			spriteRenderer.color = col;
		}
	}
}
