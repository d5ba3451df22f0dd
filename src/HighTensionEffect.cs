using UnityEngine;

/// <summary>
/// 高速状態のエフェクト再生
/// </summary>
public class HighTensionEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// It shrinks from five times its size while making ten full turns in 0.75 seconds.
		iTween.ScaleFrom(this.gameObject, Vector3.one * 5, 1f);
		
		Vector3 flipRot = Vector3.zero;
		flipRot.z = 360 * 10;
		
		iTween.RotateTo(this.gameObject, flipRot, 0.75f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
