/*
 * Loads the current stage's scene on top of the open one, then initializes the stage and fades the
 * screen in.
 */
using System.Collections;
using UnityEngine;

/**
 * @brief   StageDataのLoad, Unloadを行うクラス.
 */
public class StageDataSceneLoader : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("StageDataSceneLoader.Awake()");
    }

	// Use this for initialization
	void    Start()
    {
        Debug.Log("StageDataSceneLoader.Start()");
    }

	// Update is called once per frame
	void    Update()
    {
    }

    public  void    Load()
    {
        StartCoroutine(LoadCoroutine());
    }

    private IEnumerator LoadCoroutine()
    {
        SceneStrideData ssd = SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data;

	    yield return null;
        // The stage number comes from SceneStrideData; for example, 3 loads Stage0003.
        Application.LoadLevelAdditive(SceneName.Stage(ssd.StageNumber));

        // An additive load finishes after the frame in which it is requested, so this wait lets
        // the Stage object be found.
        yield return null;
        GameObject.Find("Stage").GetComponent<Stage>().InitStageInfo();

	    GameObject.Find( "Canvas" ).transform.FindChild( "StartSceneFilterRoot" ).GetComponent<StartSceneFilterRoot>().StartFadeIn( 1.5f );
    }
}
