/*
 * Plays the inspector-chosen sound effect once, when Start runs.
 */
using UnityEngine;

public class PlaySEStart : MonoBehaviour {

	public GameSound.SE se;

	// Use this for initialization
	void Start ()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(se));
	}
}
