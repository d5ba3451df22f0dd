/*
 * Base for buttons that react to pointer input: Awake attaches an EventTrigger that forwards
 * PointerDown and PointerClick to two virtual methods, which subclasses override to act on a press
 * or a click.
 */
using UnityEngine;
using UnityEngine.UI;		// Required when Using UI elements.
using UnityEngine.EventSystems;		// Required when Using UI elements.
using UnityEngine.Events;

public class ButtonBase:MonoBehaviourBase
{
	protected Button uiButton;
	
  protected virtual void Awake()
  {
    uiButton = GetComponent<Button>();

    // ボタンが push された時に OnPointerDown が呼ばれるようにする
    var handleOnPointerDown = new EventTrigger.Entry();
    handleOnPointerDown.eventID = EventTriggerType.PointerDown;
    handleOnPointerDown.callback.AddListener((eventData) => { OnPointerDown(); });

    var handleOnPointerClick = new EventTrigger.Entry();
    handleOnPointerClick.eventID = EventTriggerType.PointerClick;
    handleOnPointerClick.callback.AddListener((eventData) => { OnPointerClick(); });
    
    // A new EventTrigger is added and its entry list replaced, so it forwards only these two
    // events.
    var trigger = gameObject.AddComponent<EventTrigger>();
    trigger.triggers = new System.Collections.Generic.List<EventTrigger.Entry>();
    trigger.triggers.Add(handleOnPointerDown);
    trigger.triggers.Add(handleOnPointerClick);
  }
  
	public virtual void OnPointerDown()
  {
	}

  public virtual void OnPointerClick()
  {
	}

}
