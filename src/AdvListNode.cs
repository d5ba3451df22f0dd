/*
 * One entry in the story replay list. It shows the banner for its chapter ID. When played, it
 * fades out, stores the list's scroll position, writes the ID, return scene and replay flag into
 * SceneStrideData and loads AdvScene. It destroys itself when disabled, so the list's next enable
 * builds a fresh set of entries.
 */
using UnityEngine;
using System.Collections;

public class AdvListNode : MonoBehaviour 
{

	private int advId;
	
	// Use this for initialization
	void Awake () 
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnDisable()
	{
		Destroy(gameObject);
	}
	
	public void SetADVId(int advId)
	{
		this.advId = advId;

		// タイトルロゴのセット
		UnityUtil.ChangeUiImageSourceImage(transform.FindChild("Button").gameObject, ResourcePath.AdvTitleBanner() + "Chapter" + advId);
	}
	
	// 再生ボタン押した時
	public void OnClickPlayButton()
	{
		Debug.Log("OnClickPlayButton:" + advId);
		
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( GameSound.GetAudioClipName( GameSound.SE.Decide ) , -1);
		
		StartCoroutine( GoAdvCoroutine() );
		
	}
	

	IEnumerator GoAdvCoroutine()
	{
		GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
		
		yield return new WaitForSeconds(1.0f);
		
		UnityEngine.UI.ScrollRect scrollRect = GameObject.Find("Canvas/AdvSelectRoot/AdvListScrollView").GetComponent<UnityEngine.UI.ScrollRect>();
		AdvSelectManager.Instance.AdvSelectScrollPos = scrollRect.verticalNormalizedPosition;
		
		SceneStrideData sceneStrideData = GameObject.Find("SceneStrideData").GetComponent<SceneStrideData>();
		sceneStrideData.AdvPartId = advId;
		sceneStrideData.NextSceneName = "AdvSelectScene";
		sceneStrideData.IsRecollection = true;
		Application.LoadLevel("AdvScene");
	}
}
