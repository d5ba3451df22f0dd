using UnityEngine;

/// <summary>
/// 爆弾周りで利用するスクリプト
/// </summary>
public class Bomb : MonoBehaviourBase {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
