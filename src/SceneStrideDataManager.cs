/*
 * Singleton holding the current SceneStrideData. When the manager is destroyed it also destroys
 * that data object, unless EnableSkipDestroyForceOnce was called, which spares it exactly once.
 */
using UnityEngine;

public class SceneStrideDataManager : SingletonMonoBehaviour<SceneStrideDataManager>
{
    private SceneStrideData data = null;

    public SceneStrideData  Data
    {
        get { return data; }
    }

    //シナリオ等で使用するStrideDataをManagerにセットし直す
	public void SetSceneStrideData(SceneStrideData data)
	{
		this.data = data;
	}

    void    OnDestroy()
    {
        if (this.skipDestroyForceOnce)
        {
            this.skipDestroyForceOnce = false;
        }
        else
        {
            this.data.DestroyForce();
        }
    }

    private bool skipDestroyForceOnce = false;

    public void EnableSkipDestroyForceOnce()
    {
        this.skipDestroyForceOnce = true;
    }
}
