using UnityEngine;

public class CutInAnimInfo : MonoBehaviourBase {
	//アニメーション開始フラグ
	private bool isStartAnimation = false;
	public bool IsStartAnimation {
		get {
			return isStartAnimation;
		}
	}
	
	//アニメーション終了フラグ
	private bool isEndAnimation = false;
	public bool IsEndAnimation {
		get {
			return isEndAnimation;
		}
	}
	
	// Use this for initialization
	void Start () {
		// The flags are reset only on the first Start, so a reactivated object keeps the values
		// from its last run.
		InitAnimationFlag();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// アニメーション開始時のコールバック
	/// </summary>
	public void OnStartAnimation() {
		Debug.Log("アニメーション開始");
		
		isStartAnimation = true;
		isEndAnimation = false;
	}
	
	/// <summary>
	/// アニメーション終了時のコールバック
	/// </summary>
	public void OnEndAnimation() {
		Debug.Log("アニメーション終了");
		
		isEndAnimation = true;
		
		//アニメーション経過後GO非アクティブ化
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// アニメーションフラグの初期化
	/// </summary>
	public void InitAnimationFlag() {
		isStartAnimation = false;
		isEndAnimation = false;
	}
}
