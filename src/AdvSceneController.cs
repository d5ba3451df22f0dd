/*
 * Plays one scenario on the Utage engine and then returns to the scene it came from. Start builds
 * the label from the part ID in SceneStrideData and passes the replay flag to the engine. The
 * coroutine waits two seconds, jumps to the label and polls each frame until the scenario ends or
 * UserSkip sets the skip flag, then fades, waits again and loads the stored return scene. BGM and
 * StopBGM handle scenario commands.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utage;
using UnityEngine.UI;

/// <summary>
/// 演出画面のコントローラークラス
/// </summary>
public class AdvSceneController : MonoBehaviour
{
	public Utage.AdvEngine engine;
	private string scenarioLabel = "Start";

	private	SceneStrideData  sceneStrideData = null;
	private bool userSkip = false;
	
	// Use this for initialization
	void Awake () 
	{
		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").gameObject.SetActive(true);
		GameObject.Find("Canvas").transform.FindChild("StartSceneFilterRoot").GetComponent<StartSceneFilterRoot>().StartFadeIn(1.5f);
	}
	
	// Use this for initialization
	void Start () 
	{
		GameObject sceneStrideDataObject = GameObject.Find("SceneStrideData");
		if(sceneStrideDataObject != null)
		{
			sceneStrideData = sceneStrideDataObject.GetComponent<SceneStrideData>();
			// Part ID 5 gives the label "Scene5"; without SceneStrideData the label stays "Start".
			scenarioLabel = "Scene" + sceneStrideData.AdvPartId;

			engine.Param.TrySetParameter("is_recollection",	sceneStrideData.IsRecollection);


		}
		else if (MyDebug.IsDebug())
		{
			Debug.LogWarning("SceneStrideDataが見つからないのでStartを再生します");
			scenarioLabel = "Start";
		}


		StartCoroutine(UtageExecute());
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	
	IEnumerator UtageExecute()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
		yield return new WaitForSeconds(2f);

		// シナリオの実行開始
		engine.JumpScenario(scenarioLabel);

		while(! engine.IsEndScenario)
		{
			if(userSkip)
			{
				engine.EndScenario();
				break;	// ここで抜けないと while文から抜け出ない場合がある
			}

			yield return null;	// これを入れないと無限ループでハングアップする
		}

		Debug.Log ("ADVおわた");
		GameObject.Find("Canvas").transform.FindChild("ChangeSceneFilterRoot").gameObject.SetActive(true);
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
		yield return new WaitForSeconds(2f);
		
		// 終わったら元のシーンに戻る
		string nextSceneName = sceneStrideData.NextSceneName;
		// Cleared before loading so the stored return scene is not reused by a later scene change.
		sceneStrideData.NextSceneName = string.Empty;
		Application.LoadLevel(nextSceneName);
	}
	
	
	public void UserSkip()
	{
		userSkip = true;	// スキップボタンが押された

	}
	
	
	
	/// <summary>
	/// Testコマンド（引数のBGMを再生する） TestArg	1
	/// </summary>
	/// <param name="command"></param>
	void TestArg(AdvCommandSendMessageByName command)
	{
		int arg = command.ParseCellOptional(AdvColumnName.Arg3,0);
		
		GameSound.PlayBGM( (GameSound.BGM)arg );
	}
	
	/// <summary>
	/// BGMのサウンドを再生する
	/// </summary>
	void BGM(AdvCommandSendMessageByName command)
	{
		// Arg3 is parsed as an int, 0 when empty, and cast straight to GameSound.BGM, so the
		// scenario must use the enum's numeric values.
		int arg = command.ParseCellOptional(AdvColumnName.Arg3,0);

		// 音を再生する
		GameSound.PlayBGM( (GameSound.BGM)arg );
	}

	void StopBGM(AdvCommandSendMessageByName command)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
	}
}
