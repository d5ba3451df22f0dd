/*
 * Opening scene. It runs service start-up in Awake, then frees unused assets, stops the BGM,
 * initializes the ad manager and clears the session id, and loads the title scene one frame later.
 */
using UnityEngine;
using System.Collections;

public class StartRoot : MonoBehaviour
{
    void Awake()
    {
		Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");
    }

    // Use this for initialization
    void    Start()
    {
        Resources.UnloadUnusedAssets ();

        StartCoroutine(this.StartEffect());
    }
	
    private IEnumerator StartEffect()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();

        AdColonyManager.Instance.Init();

        SessionManager.Instance.ClearSessionId();

        yield return null;
        Application.LoadLevel(SceneName.Title);
    }
}
