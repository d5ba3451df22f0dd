/*
 * Keeps values that must survive scene changes, such as the chosen character, stage number and
 * Plus flags. They live on a GameObject that DontDestroyOnLoad keeps alive. Awake removes any
 * older object named SceneStrideData, so only the newest copy, freshly reset, remains.
 * DestroyForce removes it on demand.
 */
using UnityEngine;

/**
 * @brief   シーン間パラメータを保持するクラス.
 */
public class SceneStrideData : MonoBehaviourBase
{
    private CharacterData charaData = null;

    public CharacterData CharaData
    {
        get { return charaData; }
        set { charaData = value; }
    }

    private int stageNumber = 0;

    public int StageNumber
    {
        get { return stageNumber; }
        set { stageNumber = value; }
    }

    private int advPartId = 0;

    public int AdvPartId
    {
        get { return advPartId; }
        set { advPartId = value; }
    }

    private string nextSceneName = null;

    public string NextSceneName
    {
        get { return nextSceneName; }
        set { nextSceneName = value; }
    }

    private bool isRecollection = false;

    public bool IsRecollection
    {
        get { return isRecollection; }
        set { isRecollection = value; }
    }

    private bool useBulletPlus = false;

    public bool UseBulletPlus
    {
        get { return useBulletPlus; }
        set { useBulletPlus = value; }
    }

    private bool useSkillPlus = false;

    public bool UseSkillPlus
    {
        get { return useSkillPlus; }
        set { useSkillPlus = value; }
    }

    private bool useTrophyPlus = false;

    public bool UseTrophyPlus
    {
        get { return useTrophyPlus; }
        set { useTrophyPlus = value; }
    }

    void Awake ()
    {
        //Destory重複を避けるため既存のが残っていたら消しておく
        GameObject go = GameObject.Find("SceneStrideData");
        // Skips itself because the lookup may return this very object, and destroying it would
        // remove the copy being set up.
        if (go != null && go != this.gameObject)
        {
            DestroyImmediate(go);
        }

        //HierarchyでRootにSceneStrideDataがあれば、今の実装適当だとエラーになるので注意.
        DontDestroyOnLoad(this.gameObject);

        // Every new copy starts with the Yuri character, advPartId -1 and all Plus flags off;
        // stageNumber keeps its field default of 0.
        charaData = new CharacterData();
        charaData.Initialize(CharacterData.Id.Yuri);

        advPartId = -1;

        isRecollection = false;

        useBulletPlus = false;
        useSkillPlus = false;
        useTrophyPlus = false;

        Debug.Log("SceneStrideData.Awake()");
    }

	// Use this for initialization
	void    Start ()
    {
    }

	// Update is called once per frame
	void    Update ()
    {
    }

    public void DestroyForce ()
    {
        Debug.Log("SceneStrideData.DestroyForce()");

        // DestroyImmediate removes the object in this frame instead of at the end of it.
        if (this.gameObject != null)
        {
            DestroyImmediate(this.gameObject);
        }
    }
}
