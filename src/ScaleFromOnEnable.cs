/*
 * Each time the object is enabled, iTween grows it from fromScale to its current scale over
 * animTime seconds.
 */
using UnityEngine;

public class ScaleFromOnEnable : MonoBehaviour {
	public Vector3 fromScale = Vector3.zero;
	public float animTime = 0.5f;

	void OnEnable() {
		iTween.ScaleFrom(this.gameObject, this.fromScale, this.animTime);
	}
}
