using UnityEngine;

/// <summary>
/// ターゲットの座標を短縮して扱えるクラス.
/// 参照コンポーネントを使ったオフセット参照が可能.
/// </summary>
public class TracePositionInGlobal : MonoBehaviourBase
{
	public GameObject traceTarget = null;
	public bool isSuicideOnMissingReference = false;
	public Vector3 offsetPosition = Vector3.zero;

	// Use this for initialization
	void Start()
	{

	}

	// LateUpdate is called once per frame
	void LateUpdate()
	{
		// Uses Unity's destroyed-object check, so a destroyed target counts as missing. LateUpdate
		// runs after the target has moved in Update.
		if( traceTarget )
		{
			this.transform.position = traceTarget.transform.position + offsetPosition;
		}
		else
		{
			if( isSuicideOnMissingReference )
			{
				Destroy( this.gameObject );
			}
		}
	}

	public GameObject TraceTarget
	{
		set { traceTarget = value; }
	}

}
