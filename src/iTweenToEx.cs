/*
 * Plays a list of local-space iTween moves and rotations in order. Each step either waits for its
 * oncomplete callback or, when marked parallel, starts the next step at once. After the last step
 * the chain stops, or restarts from step 0 if isLoop is set. When onActiveReset is set, playback
 * starts from OnEnable instead of Start, and any running tweens are stopped first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 渡された値に遷移する
/// </summary>
public class iTweenToEx : MonoBehaviour
{
	[System.Serializable]
	public class Param
	{
		public enum Type
		{
			Position = 1,
			Rotation = 2
		}
		public Type type;
		public Vector3 end;
		public float time;
		public iTween.LoopType loopType;
		public iTween.EaseType easeType;
		public bool isNextParallel;
	}

	public bool isLoop;
	public bool onActiveReset;
	public Vector3 startPosition = Vector3.zero;
	public Vector3 startRotation = Vector3.zero;
	public List<Param> animList = new List<Param>();

	/// <summary>
	/// Index of the step started most recently; StartNextAnim counts on from it.
	/// </summary>
	int currentIndex = 0;
	
	void Start()
	{
		if( onActiveReset == false ){
			AnimStart(currentIndex);
        }
	}
	
	void OnEnable()
	{
		Reset();
	}
	
	public void Reset()
	{
		if(onActiveReset){
			iTween.Stop(this.gameObject);
			AnimStart(0);
		}
	}

	/// <summary>
	/// アニメスタート
	/// </summary>
	void AnimStart(int index)
	{
        if (this.animList != null && index < animList.Count)
        {
			currentIndex = index;
			// Only step 0 snaps the pose, so each loop cycle begins again from startPosition and
			// startRotation.
			if( index == 0 ){
				this.transform.localPosition = startPosition;
				this.transform.localRotation = Quaternion.Euler(startRotation);
			}
			AnimStart(animList[index]);
		}
	}
	
	/// <summary>
	/// アニメーションパラメータデータから
	/// スタートさせる
	/// </summary>
	void AnimStart(Param param)
	{
		// A parallel step hands the chain on to the next step at once; the last step waits for its completion.
		bool waitComplete = !param.isNextParallel || IsOutboundIndex(currentIndex + 1);
		if( param.type == Param.Type.Position ){
			Hashtable setting = new Hashtable();
			setting.Add("x", param.end.x);
			setting.Add("y", param.end.y);
			setting.Add("z", param.end.z);
			setting.Add("time", param.time);
			setting.Add("looptype", param.loopType);
			setting.Add("easetype", param.easeType);
			setting.Add("islocal", true);
			// Only waiting steps register CompleteHandler, which iTween calls by name on this game
			// object when the tween ends.
			if( waitComplete ) setting.Add("oncomplete", "CompleteHandler");
			iTween.MoveTo(this.gameObject, setting);
		}
		else if( param.type == Param.Type.Rotation ){
			Hashtable setting = new Hashtable();
			setting.Add("x", param.end.x);
			setting.Add("y", param.end.y);
			setting.Add("z", param.end.z);
			setting.Add("time", param.time);
			setting.Add("looptype", param.loopType);
			setting.Add("easetype", param.easeType);
			setting.Add("islocal", true);
			if( waitComplete ) setting.Add("oncomplete", "CompleteHandler");
			iTween.RotateTo(this.gameObject, setting);
		}
		
		// 並行指定の場合は次のアニメも続けて開始する
		if (!waitComplete){
			// For example, with step A parallel and step B normal, A starts, B starts at once, and
			// B's completion decides whether the chain loops.
			StartNextAnim();
		}		
	}

	/// <summary>
	/// 次のアニメを開始させる
	/// </summary>
	void StartNextAnim()
	{
		int nextIndex = currentIndex + 1;
		if(IsOutboundIndex(nextIndex))
		{			
			// Without isLoop the chain simply ends after the last step.
			if(isLoop){
				AnimStart(0);
			}
        }
        else
        {
			AnimStart(nextIndex);
		}
	}

	/// <summary>
	/// 完了ハンドラ
	/// </summary>
	void CompleteHandler()
	{
		StartNextAnim();
	}

	/// <summary>
	/// 対象indexが配列の範囲外ならtrue
	/// </summary>
	bool IsOutboundIndex(int index)
	{
		// Only an index equal to Count counts as out of range; callers pass currentIndex + 1,
		// which is at most Count.
		if(this.animList != null && index == animList.Count)
		{
			return true;
		}
		return false;
	}
}
