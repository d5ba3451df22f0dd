/*
 * Empty component: Start and Update do nothing, so attaching it has no effect.
 */
using UnityEngine;

public class RemainingTurnEffectText : MonoBehaviour {
	void Start ()
	{

	}

	void Update ()
	{
	}
}
