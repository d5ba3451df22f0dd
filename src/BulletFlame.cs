/*
 * Spawns an effect prefab and, when it has TracePositionInGlobal, makes it follow this object and
 * sets isSuicideOnMissingReference; without that component it only logs an error and leaves the
 * instance in place.
 */
using UnityEngine;

public class BulletFlame : MonoBehaviourBase
{
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CreateFlameEffect(GameObject effectPrefab)
    {
        GameObject obj = Instantiate(effectPrefab);
        TracePositionInGlobal trace = obj.GetComponent<TracePositionInGlobal>();
        if (trace != null)
        {
            trace.TraceTarget = gameObject;
            trace.isSuicideOnMissingReference = true;
        }
        else
        {
            Debug.LogError("TracePositionInGlobalコンポーネントが見つかりません");
        }
    }
}
