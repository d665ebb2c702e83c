// Stands in for Unity's UI: UnityEngine.UI widgets, UnityEngine.Events (UnityEvent) and UnityEngine.EventSystems (drag handlers).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			listeners.Add (call);
		}

		public void Invoke ()
		{
			foreach (UnityAction call in listeners.ToArray ())
				call ();
		}

		// A copy with its own listener list (for Instantiate)
		internal UnityEvent Copy ()
		{
			UnityEvent copy = (UnityEvent)MemberwiseClone ();
			copy.listeners = new List<UnityAction> (listeners);
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	// The base of the UI components: adding one gives its object a RectTransform
	public class UIBehaviour : MonoBehaviour
	{
	}

	public class PointerEventData
	{
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag (PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag (PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag (PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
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
		public Sprite overrideSprite;
		public float fillAmount = 1;
	}

	public class Selectable : UIBehaviour
	{
		// The Image on the same object
		public Image image {
			get { return GetComponent<Image> (); }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Dropdown : Selectable
	{
		public int value;
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class Scrollbar : Selectable
	{
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool horizontal = true;
		public Scrollbar horizontalScrollbar;
		public Scrollbar verticalScrollbar;

		// 0 puts the content's left edge at the view's, 1 its right edge: localPosition.x from 0 to -(content width - view width)
		public float horizontalNormalizedPosition {
			get {
				float range = Range ();
				return range > 0 ? -content.localPosition.x / range : 0;
			}
			set {
				content.localPosition = new Vector3 (-value * Range (), content.localPosition.y, content.localPosition.z);
			}
		}

		float Range ()
		{
			return System.Math.Max (0, content.rect.width - GetComponent<RectTransform> ().rect.width);
		}
	}
}
