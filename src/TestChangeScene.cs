using UnityEngine;

/// <summary>
/// テスト用のクラスです。将来的に消します。
/// </summary>
public class TestChangeScene : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void ChangeScene(string sceneName)
    {
        // Unloads the current scenes and loads sceneName in their place.
        Application.LoadLevel(sceneName);
    }

    public void AddScene(string sceneName)
    {
        // Keeps the current scenes loaded and adds sceneName.
        Application.LoadLevelAdditive(sceneName);
    }
}
