/*
 * Plays sound effects through the SoundManager singleton, turning a GameSound.SE value into its
 * clip name with GameSound.GetAudioClipName; Play takes any effect, while the other three always
 * play Decide, Cancel or Tap. The singleton is looked up again on every call.
 */
using UnityEngine;

public class PlaySE : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Play(GameSound.SE se)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(se));
    }

    public void PlayDecide()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Decide));
    }

    public void PlayCancel()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Cancel));
    }

    public void PlayTap()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Tap));
    }
}
