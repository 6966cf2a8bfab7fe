// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): UI
// components keep their state; the host presses them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : Behaviour
	{
		/// <summary>
		/// Only two of the transitions in Unity's Selectable.Transition; SpriteSwap and Animation
		/// are missing here.
		/// </summary>
		public enum Transition { None, ColorTint }
		public Transition transition = Transition.ColorTint;
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		/// <summary>
		/// Calls only listeners added through AddListener. Unlike Unity's UnityEvent, this stub
		/// keeps no persistent listeners and offers no RemoveListener.
		/// </summary>
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Empty here, unlike Unity's PointerEventData, which carries the pointer's position, button
	/// and other event details.
	/// </summary>
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
