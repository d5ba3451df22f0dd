using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial scene entry: plays the BGM and fades in after a one-second delay.
/// </summary>
public class TutorialScene : MonoBehaviour {

	// Use this for initialize
	void Awake () {
		// The filter starts opaque so the scene is hidden until the delayed fade-in starts.
		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").gameObject.SetActive(true);
		GameSound.PlayBGM (GameSound.BGM.Stage2);
		StartCoroutine(AwakeCoroutine());
	}
	IEnumerator AwakeCoroutine () {
		yield return new WaitForSeconds(1.0f);
		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").GetComponent<StartSceneFilterRoot>().StartFadeIn(1.5f);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
