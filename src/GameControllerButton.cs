/*
 * Reports whether the player is holding this button. Pointer down sets AllowControll at once,
 * while pointer up only reserves the release, which LateUpdate applies at the end of that frame.
 */
using UnityEngine;
using UnityEngine.UI;		// Required when Using UI elements.
using UnityEngine.EventSystems;		// Required when Using UI elements.
using System.Collections.Generic;


public class GameControllerButton : MonoBehaviourBase
{
	protected Button uiButton;
	private bool allowControll = false;
	private bool reserveAllowControllRelease = false;

  public bool AllowControll { get { return allowControll; } }

	void Awake()
	{
		
		uiButton = GetComponent<Button>();
		
		// ボタンが push された時に OnPointerDown が呼ばれるようにする
		var handleOnPointerDown = new EventTrigger.Entry ();
		handleOnPointerDown.eventID = EventTriggerType.PointerDown;
		handleOnPointerDown.callback.AddListener((eventData) => { OnPointerDown (); });
		
		// ボタンが離された時に OnPointerUp が呼ばれるようにする
		var handleOnPointerUp = new EventTrigger.Entry ();
		handleOnPointerUp.eventID = EventTriggerType.PointerUp;
		handleOnPointerUp.callback.AddListener((eventData) => { OnPointerUp();} );
		
		var trigger = gameObject.AddComponent<EventTrigger>();
		trigger.triggers = new List<EventTrigger.Entry>();
		trigger.triggers.Add (handleOnPointerDown);
		trigger.triggers.Add (handleOnPointerUp);
		
	}

	void LateUpdate()
	{
    // Delaying the release keeps AllowControll true for every Update in the frame the pointer
    // lifts, so code reading it then still sees the hold.
    if(reserveAllowControllRelease)
    {
      allowControll = false;
      reserveAllowControllRelease = false;
    }
	}
	
	public void OnPointerDown()
  {
    allowControll = true;
	}
	
	public void OnPointerUp()
  {
    reserveAllowControllRelease = true;
	}
}
