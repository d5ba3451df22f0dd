/*
 * Trigger object that copies its target's position every frame once a target is set, and slows
 * time while a Bullet overlaps it. When a Bullet enters, Time.timeScale becomes 0.2 and the game
 * scene's beat starts. When it leaves, the scale returns to 1 and the beat stops.
 */
using UnityEngine;

/// <summary>
/// 弾幕チェック用クラス
/// </summary>
public class BulletChecker : MonoBehaviour {
	private GameObject chaseTargetObj;		//追従対象のGameObject

	public void SetChaseTarget(GameObject targetObj) {
		chaseTargetObj = targetObj;
	}
	
	// Update is called once per frame
	void Update () {
		// Without a target, the object stays where it is.
		if( chaseTargetObj != null ) {
			transform.position = chaseTargetObj.transform.position;
		}
		
	}

	void OnTriggerEnter2D( Collider2D opponent ) {
		Bullet bullet = opponent.GetComponent<Bullet>();

		if( bullet != null ) {
			Time.timeScale = 0.2f;
			
			//スローモーション切替音再生
			SingletonMonoBehaviour<SceneGame>.Instance.StartBeat(false);
		}
	}

	void OnTriggerExit2D( Collider2D opponent ) {
		Bullet bullet = opponent.GetComponent<Bullet>();

		if( bullet != null ) {
			Time.timeScale = 1f;
			
			//スローモーション切替音停止
			SingletonMonoBehaviour<SceneGame>.Instance.StopBeat();
		}
	}
}
