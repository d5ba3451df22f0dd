using UnityEngine;

/// <summary>
/// 時間に絡む諸々
/// </summary>
public class CustomTime : MonoBehaviour {
	//クラスとして保持
	//初期化時の時間
	private float initTimeSinceLevelLoad;
	//現在の時間
	private float currentTimeSinceLevelLoad;
	
	//後日寄稿可能性のある時間スケール用フィールド
	private float hogeTime;
	/// <summary>
	/// This value is only stored here; nothing reads it.
	/// </summary>
	public float HogeTime {
		get {
			return hogeTime;
		}
		set {
			hogeTime = value;
		}
	}
	
	/// <summary>
	/// Both values start equal, so time since initialisation begins at zero.
	/// </summary>
	void Start (){
		initTimeSinceLevelLoad = Time.timeSinceLevelLoad;
		currentTimeSinceLevelLoad = Time.timeSinceLevelLoad;
	}
	
	void Update () {
		currentTimeSinceLevelLoad = Time.timeSinceLevelLoad;
	}
}
