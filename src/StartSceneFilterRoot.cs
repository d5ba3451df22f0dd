/*
 * Fades a black panel from opaque to clear with iTween and then deactivates itself; Awake also
 * sets the global frame rate to 30.
 */
using UnityEngine;
using UnityEngine.UI;


public class StartSceneFilterRoot : MonoBehaviour
{

	Image blackFilter = null;
	
	void Awake()
	{
		Application.targetFrameRate = 30;

		blackFilter = transform.FindChild("BlackFilterPanel").GetComponent<Image>();

	}

	public void StartFadeIn(float time = 1.5f)
	{
		iTween.Stop(gameObject);
		// iTween calls SetAlpha and SetActiveFalse by name, so renaming them stops the fade; any
		// earlier tween on this object is stopped first.
		iTween.ValueTo(gameObject, iTween.Hash("from",1.0f,"to",0f,"time",time,
		                                       "onupdate","SetAlpha",
		                                       "oncomplete","SetActiveFalse"));
	}
	
	void SetAlpha(float value)
	{
		if(blackFilter)
		{
			Color col = blackFilter.color;
			col.a = value;
			blackFilter.color = col;
		}
	}
	
	void SetActiveFalse()
	{
		this.gameObject.SetActive(false);
	}
	
}
