// Stand-in for the game engine's UI and event system (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): texts, input fields, images, buttons, toggles, sliders and pointer events.
// Nothing is drawn; the start prints the active texts and controls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (UnityAction l in listeners.ToArray()) l(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in listeners.ToArray()) l(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public class BaseEventData { }

	/// <summary>Pointer down and up on its object, as the start feeds them.</summary>
	public class EventTrigger : MonoBehaviour
	{
		public UnityEngine.Events.UnityEvent<BaseEventData> pointerDown = new UnityEngine.Events.UnityEvent<BaseEventData>();
		public UnityEngine.Events.UnityEvent<BaseEventData> pointerUp = new UnityEngine.Events.UnityEvent<BaseEventData>();
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>The Image on the button's object.</summary>
		public Image image => GetComponent<Image>();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		/// <summary>A new value fires onValueChanged.</summary>
		public bool isOn
		{
			get => on;
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		float v;
		public float value { get => v; set => v = Mathf.Clamp(value, 0, 1); }
	}
}
