/*
 * Prepares the game scene in Awake. It shows the start filter overlay, frees unused assets, then
 * finds or creates the SceneStrideData object that carries the chosen character and stage. That
 * data is registered with SceneStrideDataManager before the two character images are set from its
 * file name. Finally the stage is loaded through StageDataSceneLoader, or, when no loader object
 * exists, the filter only fades in.
 */
using UnityEngine;

public class PrecedingSceneGame : MonoBehaviourBase {


	private SceneStrideData sceneStrideData;

    public GameObject operateCharacterImage;
    public GameObject cutInCharacterImage;

	// Use this for initialization
	void Awake () {

		Debug.Log ("pre awake");

		GameObject Canvas = GameObject.Find ("Canvas");

		// Transform.FindChild searches children whatever their active state, so the filter root is
		// found even while inactive and is then switched on.
		Transform root = Canvas.transform.FindChild ("StartSceneFilterRoot");
		GameObject startSceneFilterRootObj = root.gameObject;
		startSceneFilterRootObj.SetActive (true);

		Resources.UnloadUnusedAssets ();

		GameObject sceneStrideDataGameObject = GameObject.Find("SceneStrideData");

        if (sceneStrideDataGameObject == null)
        {
            // Reached only when no object named SceneStrideData exists; renaming drops the
            // "(Clone)" suffix Instantiate adds, so later GameObject.Find("SceneStrideData") calls
            // match it.
            sceneStrideDataGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SceneStrideData"));
            sceneStrideDataGameObject.name = "SceneStrideData";

            // SceneStrideDataをロードすることが目的
            LoadResult lastSelectCharaData = SaveData.LoadFileKey(SaveData.Type.Temp, "LastSelectedCharacterId");
            // If the temp save has no entry, the character data keeps whatever the prefab holds.
            if (lastSelectCharaData.type == LoadResult.Type.Succeeded)
            {
                int characterId = System.Convert.ToInt32(lastSelectCharaData.data["LastSelectedCharacterId"]);
                sceneStrideDataGameObject.GetComponent<SceneStrideData>().CharaData.Initialize((CharacterData.Id)characterId);
            }

            // A freshly created object always starts at stage 1.
            sceneStrideDataGameObject.GetComponent<SceneStrideData>().StageNumber = 1;

            Debug.LogWarning("Create SceneStrideData GameObject in SceneGame");
        }
        else
        {
            Debug.Log("Find SceneStrideData GameObject in SceneGame");
        }

		sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();

        Debug.LogWarning(sceneStrideData.CharaData.name + "でゲームを開始");

		SingletonMonoBehaviour<SceneStrideDataManager>.Instance.SetSceneStrideData(sceneStrideData);

        // Each path is a folder prefix plus the character's file name; the cut-in image appends
        // "_base" and is read from the Adv512 folder instead.
        UnityUtil.ChangeUiImageSourceImage(operateCharacterImage, ResourcePath.CharacterGameLeftTop() + sceneStrideData.CharaData.GetFileName());
        UnityUtil.ChangeUiImageSourceImage(cutInCharacterImage, ResourcePath.CharacterAdv512() + sceneStrideData.CharaData.GetFileName() + "_base");

        // 本実装
        GameObject stageDataRootObj = GameObject.Find("StageDataSceneLoader");

        // ステージ開発中に直接この画面を起動すると、StageDataRootが読み込まれていない
        if (stageDataRootObj == null)
        {
            Debug.LogWarning("ステージ開発中と判断してゲームシーン実行をしています");

            Canvas = GameObject.Find("Canvas");

            root = Canvas.transform.FindChild("StartSceneFilterRoot");
            startSceneFilterRootObj = root.gameObject;

            StartSceneFilterRoot startSceneFilterRoot = startSceneFilterRootObj.GetComponent<StartSceneFilterRoot>();

            startSceneFilterRoot.StartFadeIn(1.5f);
        }
        else
        {
            StageDataSceneLoader stageDataSceneLoader = stageDataRootObj.GetComponent<StageDataSceneLoader>();

            stageDataSceneLoader.Load();
        }
	}
}
