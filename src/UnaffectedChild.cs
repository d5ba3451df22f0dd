/*
 * Keeps an object's world scale fixed at defaultScale whatever its parents do, in the editor as
 * well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UnaffectedChild : MonoBehaviour
{
    public Vector3 defaultScale = Vector3.one;
    public Vector3 defaultRotation = Vector3.zero;

	// Use this for initialization
	void    Start()
	{
        this.defaultScale = this.transform.lossyScale;
	}
	
	// Update is called once per frame
	void    Update()
	{
        Vector3 lossyScale = this.transform.lossyScale;
        Vector3 localScale = this.transform.localScale;

        // Divides out the inherited scale; with local 1, lossy 2 and default 1, the new local
        // scale is 0.5.
        this.transform.localScale = new Vector3(localScale.x / lossyScale.x * this.defaultScale.x, localScale.y / lossyScale.y * this.defaultScale.y, localScale.z / lossyScale.z * this.defaultScale.z);
	}
}
