using UnityEngine;

public class Item : MonoBehaviour {
	/// <summary>
	/// A constructor on a MonoBehaviour; Unity creates components itself rather than through this.
	/// </summary>
	public Item() { }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
