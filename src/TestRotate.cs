using UnityEngine;

public class TestRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // 90 degrees per second around z, following game time so it stops when time scale is 0.
        this.transform.Rotate( new Vector3( 0, 0, 90 ) * Time.deltaTime );
	}
}
