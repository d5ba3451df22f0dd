using UnityEngine;

public class AdvSelectScene : MonoBehaviour
{

	// Use this for initialization
	void Awake () 
	{
		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").gameObject.SetActive(true);
		// The filter is activated first because a tween can't run on an inactive object.
		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").GetComponent<StartSceneFilterRoot>().StartFadeIn(1.5f);

		// BGM再生
		GameSound.PlayBGM( GameSound.BGM.Title );
	}
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
