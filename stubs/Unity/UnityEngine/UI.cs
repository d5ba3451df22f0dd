// Stand-in for the Unity engine: UnityEngine.UI, UnityEngine.EventSystems and Canvas. The components
// keep their values and raise their events; nothing is drawn, and input reaches them through the
// host's taps (Tap below), not through a raycast.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Camera worldCamera;
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
	}

	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers { get { return m_Delegates; } set { m_Delegates = value; } }
		[SerializeField] List<Entry> m_Delegates = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData data)
		{
			foreach (Entry e in m_Delegates.ToList())
				if (e.eventID == id) e.callback.Invoke(data);
		}
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public virtual int sortOrderPriority { get { return int.MinValue; } }
		public virtual int priority { get { return 0; } }
	}

	/// <summary>
	/// The pointer events a player's finger on one object raises, as the event system would send them:
	/// down and up (or a drag) on the object or its nearest ancestor that handles them, then the click.
	/// </summary>
	public static class ExecuteEvents
	{
		public static bool Send<T>(GameObject go, Action<T, PointerEventData> call, PointerEventData data) where T : IEventSystemHandler
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				List<T> handlers = t.GetComponents<T>().Where(h => ((Behaviour)(object)h).isActiveAndEnabled).ToList();
				if (handlers.Count == 0) continue;
				foreach (T h in handlers) call(h, data);
				return true;
			}
			return false;
		}

		public static void Tap(GameObject go, Vector2 position)
		{
			PointerEventData data = new PointerEventData { position = position, pressPosition = position };
			Send<IPointerDownHandler>(go, (h, d) => h.OnPointerDown(d), data);
			Send<IPointerUpHandler>(go, (h, d) => h.OnPointerUp(d), data);
			if (go.activeInHierarchy) Send<IPointerClickHandler>(go, (h, d) => h.OnPointerClick(d), data);
		}

		public static void Drag(GameObject go, Vector2 from, Vector2 to)
		{
			PointerEventData data = new PointerEventData { position = from, pressPosition = from };
			Send<IPointerDownHandler>(go, (h, d) => h.OnPointerDown(d), data);
			Send<IBeginDragHandler>(go, (h, d) => h.OnBeginDrag(d), data);
			data.position = to;
			Send<IDragHandler>(go, (h, d) => h.OnDrag(d), data);
			Send<IEndDragHandler>(go, (h, d) => h.OnEndDrag(d), data);
			Send<IPointerUpHandler>(go, (h, d) => h.OnPointerUp(d), data);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}
	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (interactable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (interactable) isOn = !isOn;
		}
	}

	public class InputField : Selectable
	{
		public Text textComponent;
		[SerializeField] string m_Text = "";
		/// <summary>Typing sets the text and shows it in the field's Text child, as the field does.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				// No onValueChanged is raised, unlike Unity's InputField.
				m_Text = value ?? "";
				if (textComponent != null) textComponent.text = m_Text;
			}
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text { get; set; }
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
		}
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		public List<OptionData> options { get; set; } = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		[SerializeField] int m_Value;
		public int value
		{
			get { return m_Value; }
			// No clamping to the option range here, unlike Unity, which keeps the value within the
			// options.
			set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); }
		}
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public Vector2 normalizedPosition { get; set; } = new Vector2(0, 1);
		public float verticalNormalizedPosition { get { return normalizedPosition.y; } set { normalizedPosition = new Vector2(normalizedPosition.x, value); } }
		/// <summary>
		/// These do nothing, so a drag never moves the content or normalizedPosition, unlike
		/// Unity's ScrollRect.
		/// </summary>
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}

	public class GraphicRaycaster : BaseRaycaster
	{
		public override int sortOrderPriority { get { return base.sortOrderPriority; } }
	}
}
