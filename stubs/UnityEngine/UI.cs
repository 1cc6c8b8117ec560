// Stand-in for Unity's engine: UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.UI (Graphic, Text, Image,
// RawImage, Selectable, Button, ScrollRect, ColorBlock) as holders of what the game sets, for the host to show.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		// An exception in a listener is logged and ends only that listener.
		public void Invoke()
		{
			foreach (var l in listeners.ToArray())
			{
				try { l(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; }
		public Material material { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white };
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		[NonSerialized] ButtonClickedEvent click;

		// Listeners added at run time are not copied by Instantiate, as in Unity.
		public ButtonClickedEvent onClick { get { return click ?? (click = new ButtonClickedEvent()); } }
	}

	public class ScrollRect : MonoBehaviour
	{
		public bool vertical { get; set; }
	}
}
