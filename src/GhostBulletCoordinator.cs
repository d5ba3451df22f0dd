/*
 * Creates a fixed pool of ghost bullet objects under one parent at startup. Their timelines are
 * staggered evenly across GhostBullet's wrapping range, and each is scaled by the character's
 * volume value. Callers can then show or hide all of their sprites at once through the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostBulletCoordinator : MonoBehaviourBase {
	//ゴーストバレット（行動格納プレハブ）
	public GameObject ghostBulletPrefab;
	//ゴーストのリスト
	private List<GameObject> ghostBulletList;
	//ゴースト調整用ゲームオブジェクト
	public GameObject ghostBulletParentGameObject;

	/// <summary>
	/// Exposes the live pool list itself, so anything a caller adds or removes changes what
	/// SetEnableFlagToList acts on.
	/// </summary>
	public List<GameObject> GhostBulletList{
		get{ return ghostBulletList;}
		set{ ghostBulletList = value;}
	}
	//ゴーストの生成数
	private int ghostCreateCount = 25;
	
	// Use this for initialization
	void Awake () {
		ghostBulletList = new List<GameObject>();
		for(int i = 0;i < ghostCreateCount;i++){
			GameObject ghostBulletObj = Instantiate(ghostBulletPrefab);
			ghostBulletObj.transform.parent = ghostBulletParentGameObject.transform;
			GhostBullet ghostBullet = UnityUtil.GetSafeComponent<GhostBullet>(ghostBulletObj);
			// Index i maps to i/25 of the 1.5 range: 0, 0.06, …, 1.44. None reaches 1.5, so the
			// ghosts stay evenly spaced on the loop that GhostBullet.Update wraps.
			ghostBullet.TimeLine = Mathf.Lerp(0,ghostBullet.TIME_LIME_MAX,(float)i/(float)ghostCreateCount);
			// Multiplies the prefab's own scale rather than replacing it.
			ghostBulletObj.transform.localScale = ghostBulletObj.transform.localScale * SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.CharaData.volume;
			ghostBulletList.Add(ghostBulletObj);
		}

	}
	

	
	// Update is called once per frame
	void Update () {
	}
	public void SetEnableFlagToList(bool enable){
		foreach (GameObject go in ghostBulletList) {
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			// Pool objects that have no SpriteRenderer are skipped rather than failing.
			if(sr != null){
				sr.enabled = enable;
			}
		}
	}
}
