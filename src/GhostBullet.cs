using UnityEngine;


/// <summary>
/// Timeline value for one ghost marker along the predicted path, wrapping around within 0 to 1.5.
/// </summary>
public class GhostBullet : MonoBehaviourBase {
	private float timeLine;//タイムライン(0.0 ~ 1.5)
	private const float timeLineMax = 1.5f;
	
	public float TimeLine{
		get{ return timeLine;}
		set{ timeLine = value;}
	}

	public float TIME_LIME_MAX{
		get{ return timeLineMax;}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Advances at one twentieth of real time, so a full 1.5 loop takes 30 seconds.
		timeLine += Time.deltaTime / 20;
		// Uses a loop instead of a single subtraction so that a large frame delta still wraps back
		// into range.
		while(timeLine > TIME_LIME_MAX)
		{
			timeLine -= TIME_LIME_MAX;
		}
	}
}
